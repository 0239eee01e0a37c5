/*
 * Plays this object's AudioSource when its on trigger fires and stops it on the off trigger. While
 * it plays, volume fades with horizontal distance from the main camera, and it is silenced during
 * pause. Start hands both triggers this GameObject as their target.
 */
using UnityEngine;

//---------- proximity activated and faded sound player -------------

public class AudioEnabler : MonoBehaviour
{
	public AudioTrigger on;
	public AudioTrigger off;
	public float fallOff = 10;
	
	private float _volume;
	private float maxVolume;
	private AudioSource _audio;
	private float dist;
	private Transform thisTransform;
	private Transform cam;
	
	void Start()
	{
		_volume = audio.volume;
		maxVolume = _volume;
		_audio = audio;
		_audio.mute = !Config.info.sound;
		
		on.target = gameObject;
		off.target = gameObject;
		
		thisTransform = transform;
		cam = Camera.main.transform;
	}
	
	void OnAudioTriggerEnter(AudioTrigger other) 
	{
		if(other == on)
		{
			if(!_audio.isPlaying)
				_audio.Play();
		}
		
		if(other == off)
		{
			_audio.Stop();
		}
	}
	
	void FixedUpdate()
	{
		if(_audio.isPlaying)
		{
			// For example, with fallOff 10, a camera 5 units away in x gives dist 0.5 and half of
			// maxVolume. At 10 or more units Lerp clamps the volume to 0.
			dist = Mathf.Abs(cam.position.x - thisTransform.position.x) / fallOff;
			_volume = Mathf.Lerp(maxVolume, 0, dist);
		}
		
		if(GameManager.info.pause)
			_audio.volume = 0;
		else
			_audio.volume = _volume;
	}
}
