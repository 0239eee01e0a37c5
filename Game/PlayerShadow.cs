/*
 * Moves a blob shadow under the player in LateUpdate, after movement has run. On the ground it
 * sits at the player plus offsetGrounded, with its starting scale and alpha. In the air, a
 * downward raycast puts it at the hit point plus offset, fading it and growing it with height;
 * with no hit within maxDistance it becomes transparent. Awake records the start scale and alpha,
 * and _TintColor takes priority over _Color when the material has it. The shadow is hidden while
 * the player is hidden, balancing, in a cannon or on a springboard.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerShadow : MonoBehaviour
{
    public PlayerShadow()
    {
        maxDistance = 5;
        falloffDistance = 2;
        // A mask of -1 sets every bit, so the raycast tests all layers.
        rayMask = -1;
    }

    public virtual void Awake()
    {
        thisTransform = transform;
        _renderer = renderer;
        startScale = transform.localScale;
        // Reading renderer.material gives this renderer its own material instance, so alpha
        // changes affect only this shadow.
        if (_renderer.material.HasProperty("_Color"))
        {
            startAlpha = _renderer.material.color.a;
        }
        if (_renderer.material.HasProperty("_TintColor"))
        {
            _tintColor = _renderer.material.GetColor("_TintColor");
            startAlpha = _tintColor.a;
            useTint = true;
        }
    }

    public virtual void LateUpdate()
    {
        _renderer.enabled = !CharControl.info.hidePlayer && !CharControl.info.balanceMode && !CharControl.info.inCannon && !CharControl.info.onSpringBoard;
        if (!CharControl.info.controller.isGrounded)
        {
            if (Physics.Raycast(player.position, Vector3.down, out hit, maxDistance, rayMask))
            {
                dist = player.position.y - hit.point.y;
                // With falloffDistance 2 and a height of 0.5, ratio is 0.75: alpha becomes 75
                // percent of the start value and scale Lerp(2x, 1x, 0.75) is 1.25x; at a height of
                // 2, ratio reaches 0.
                ratio = 1 - dist / falloffDistance;
                if (useTint)
                {
                    _tintColor.a = startAlpha * ratio;
                }
                else
                {
                    _renderer.material.color = new Color(_renderer.material.color.r, _renderer.material.color.g, _renderer.material.color.b, startAlpha * ratio);
                }
                thisTransform.localScale = Vector3.Lerp(startScale * 2, startScale, ratio);
                thisTransform.position = hit.point + offset;
            }
            else
            {
                // With no ground within maxDistance, the shadow turns fully transparent but keeps
                // its last position and scale.
                if (useTint)
                {
                    _tintColor.a = 0;
                }
                else
                {
                    _renderer.material.color = new Color(_renderer.material.color.r, _renderer.material.color.g, _renderer.material.color.b, 0);
                }
            }
        }
        else
        {
            thisTransform.position = player.position + offsetGrounded;
            if (useTint)
            {
                _tintColor.a = startAlpha;
            }
            else
            {
                _renderer.material.color = new Color(_renderer.material.color.r, _renderer.material.color.g, _renderer.material.color.b, startAlpha);
            }
            thisTransform.localScale = startScale;
        }
        // _tintColor is a struct copy, so its alpha reaches the material only through this
        // SetColor call once per frame.
        if (useTint)
        {
            _renderer.material.SetColor("_TintColor", _tintColor);
        }
    }

    public RaycastHit hit;

    public Transform player;

    public Vector3 offset;

    public Vector3 offsetGrounded;

    public float maxDistance;

    public float falloffDistance;

    public LayerMask rayMask;

    private Vector3 startScale;

    private float startAlpha;

    private Color tintColor;

    private Color _tintColor;

    private Transform thisTransform;

    private Renderer _renderer;

    private float dist;

    private float ratio;

    public bool useTint;
}
