/*
 * Scrolls this object's material texture along both axes at the given speeds, in texture units per
 * second, while scroll is on.
 */
using System;
using UnityEngine;
[Serializable]
public class UVScroll : MonoBehaviour
{
    public bool scroll;
    public float scrollSpeedY = 1;
    public float scrollSpeedX = 1;
    private Material tex;
    
    public void Awake()
    {
        // Renderer.material gives this object its own instance, so the scroll does not affect
        // other objects.
        tex = transform.GetComponent<Renderer>().material;
    }

    public void Update()
    {
        if (scroll)
        {
            Vector2 offset = tex.mainTextureOffset;
            offset.y = tex.mainTextureOffset.y - (Time.deltaTime * scrollSpeedY);
            tex.mainTextureOffset = offset;
            // The offset is read back after the y write so the x change is applied on top of it.
            offset = tex.mainTextureOffset;
            offset.x = tex.mainTextureOffset.x - (Time.deltaTime * scrollSpeedX);
            tex.mainTextureOffset = offset;
        }
    }
    
    public void OnEnable()
    {
        // On enable only the y offset goes back to 0, and any x offset is kept.
        Vector2 offset = tex.mainTextureOffset;
        offset.y = 0;
        tex.mainTextureOffset = offset;
    }
}
