/*
 * Drives the follow camera. Update works out a goal position and rotation by blending two anchors
 * taken from the character. LateUpdate eases the camera toward that goal each frame. Per-axis
 * smoothing time drops when the player nears the viewport edges, so the camera catches up faster.
 * weight scales how strongly it follows, and the Follow, Stop and Pause coroutines ramp it. Field
 * of view widens while sprinting or power sliding.
 */
using UnityEngine;
using System.Collections;

public class TpCamera : MonoBehaviour
{
	[System.NonSerialized]
	public static TpCamera info;

	public bool followPlayer = true;
	
	public float fov = 85;
	public float fovRunning = 100;
	public float fovBlendTime = 0.5f;
	public float fovBlendDelay = 0.2f;
	
	private float fovBlend;
	
	public Transform camA;
	public Transform camB;
	public Animation shakeAnim;

	public float xLag = 0.4f;
	public float yLag = 1.0f;
	public float zLag = 0.4f;
	public float xBoost = 1.5f;
	public float yBoost = 4.0f;
	public float zBoost = 2.0f;
	public float boost = 1.0f;
	public Vector3 offset = Vector3.zero;

	public float angleSpeed;
	public float weight;
	
	public float blend;
	public float blendPosition = 0.7f;
	public float blendSpeed = 1f;
	
	private Transform thisTransform;
	private Vector3 velocity = Vector3.zero;
	private Vector3 target;
	private Vector3 characterPosition;

	private float xS;
	private float yS;
	private float zS;
	private float xFact = 1f;
	private float yFact = 1f;
	private float zFact = 1f;
	
	public Transform altTarget;
	public float altSpeed = 10.0f;
	
	public Vector3 playerScreenPosition;
	public bool adjusting;
	[HideInInspector]
	public bool ySticky;
	
	private Quaternion targetRot;

	private Camera cam;
	private bool blending;
	private float fovFac = 1.0f;
	
	void Awake()
	{
		info = this;
		
		thisTransform = transform;
		cam = thisTransform.camera;
	}
	
	void Start()
	{
		camA = CharControl.info.camA;
		camB = CharControl.info.camB;
		// Portrait screens use the configured factor as is, while landscape screens get 80% of it.
		fovFac =  (Screen.width <= Screen.height) ? Config.info.graphics.fovFactor : Config.info.graphics.fovFactor * 0.8f;
	}
	
	void Update()
	{
		// Smoothing time is the lag divided by its catch-up factor and by boost. For example, zLag
		// 0.4 with zFact 2 and boost 1 gives 0.2 s, so SmoothDamp closes the gap twice as fast.
		xS = (xLag/xFact);
		yS = (yLag/yFact);
		zS = (zLag/zFact);
		
		xS /= boost;
		yS /= boost;
		zS /= boost;
		
		if(ySticky)
			yS = 0.3f;
		
		// Viewport coordinates run from 0 to 1 across the screen.
		playerScreenPosition = cam.WorldToViewportPoint(GameManager.info.player.position);
		
		// Outside the middle 70% of the width, zFact climbs by 10 per second. Back inside, it
		// decays by 2 per second, and the clamp keeps it between 1 and zBoost.
		if(playerScreenPosition.x < 0.15f || playerScreenPosition.x > 0.85f)
		{
			zFact+= Time.deltaTime * 10f;
			adjusting = true;
		}
		else if(zFact != 1)
		{
			zFact-= Time.deltaTime * 2f;
			adjusting = false;
		}
		zFact = Mathf.Clamp(zFact , 1, zBoost);
		
		if(playerScreenPosition.y > 0.6f || playerScreenPosition.y < 0.1f)
			yFact+= Time.deltaTime * 5f;
		else if(yFact != 1)
			yFact-= Time.deltaTime * 2f;
		yFact = Mathf.Clamp(yFact , 1, yBoost);

		// blend only moves while the player is past plus or minus blendPosition on local z. Inside
		// that band it keeps its last value.
		if(GameManager.info.player.localPosition.z > blendPosition)
		{
			blend+= Time.deltaTime * blendSpeed;
			blend = Mathf.Clamp01(blend);
		}
		else if(GameManager.info.player.localPosition.z < -blendPosition)
		{
			blend-= Time.deltaTime * blendSpeed;
			blend = Mathf.Clamp01(blend);
		}
		
		target = Vector3.Lerp(camA.position, camB.position, blend);
		target+= offset;
		
		targetRot = Quaternion.Slerp(camA.rotation, camB.rotation , blend);
	}
	
	void LateUpdate()
	{
		// The camera freezes while paused, or after a death that is not in water.
		if(GameManager.info.pause || (GameStats.info.playerDead && !GameStats.info.playerInWater))
			return;
		
		if(followPlayer)
		{
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, targetRot, Time.deltaTime * angleSpeed * weight);
			Vector3 pos = thisTransform.position;
			// Each axis SmoothDamps toward the target, and then weight lerps between staying put
			// and that step. Weight 0 holds the camera still, and 1 follows fully.
			pos.x = Mathf.Lerp(pos.x , Mathf.SmoothDamp(pos.x , target.x, ref velocity.x, xS), weight);
			pos.y = Mathf.Lerp(pos.y , Mathf.SmoothDamp(pos.y , target.y, ref velocity.y, yS), weight);
			pos.y = Mathf.Clamp(pos.y , 0 , 10000);
			pos.z = Mathf.Lerp(pos.z , Mathf.SmoothDamp(pos.z , target.z, ref velocity.z, zS), weight);
			thisTransform.position = pos;
			
			BlendFov(CharControl.info.states.sprinting || CharControl.info.states.powerSliding);
		}
		else if(altTarget != null)
		{
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, altTarget.rotation, Time.deltaTime * altSpeed);
			thisTransform.position = Vector3.Slerp(thisTransform.position, altTarget.position, Time.deltaTime * altSpeed);
		}
		
		cam.fieldOfView = Mathf.Lerp(fov * fovFac , fovRunning * fovFac , fovBlend);
	}
	
	public void BlendFov(bool i)
	{
		// fovBlend may fall to -fovBlendDelay, and the later Lerp treats anything below 0 as 0.
		// For example, with a delay of 0.2 and a blend time of 0.5, a new sprint waits 0.1 s
		// before the view starts widening.
		fovBlend+= (Time.deltaTime / fovBlendTime) * (i ? 1 : -1);
		fovBlend = Mathf.Clamp(fovBlend, -fovBlendDelay, 1);
	}
	
	public void SetTarget(Transform newTarget)
	{
		camA = newTarget;
	}
	
	/// <summary>
	/// Raises weight to 1 over t seconds. Stop mirrors this down to 0.
	/// </summary>
	public IEnumerator Follow(float t)
	{
		while(weight < 1)
		{
			weight+= Time.deltaTime / t;
			weight = Mathf.Clamp01(weight);
			yield return null;
		}
	}
	
	public IEnumerator Stop(float t)
	{
		while(weight > 0)
		{
			weight-= Time.deltaTime / t;
			weight = Mathf.Clamp01(weight);
			yield return null;
		}
	}
	
	/// <summary>
	/// Sets weight to w at once, waits t seconds, then ramps back to full follow over f seconds.
	/// </summary>
	public IEnumerator Pause(float t , float f, float w)
	{
		weight = w;
		yield return new WaitForSeconds(t);
		StartCoroutine(Follow(f));
	}
	
	public void Shake(float amount, float t)
	{
		// Rewinding first makes a repeated call restart the shake from its beginning.
		shakeAnim.Rewind();
		shakeAnim.Play();
	}
}
