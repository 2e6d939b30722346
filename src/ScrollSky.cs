/*
 * Scrolls the renderer's texture horizontally at speed per second, wrapping at 1.
 */
using UnityEngine;

public class ScrollSky : MonoBehaviour {

    float offset = 0;
    public float speed = 0.1f;
    void FixedUpdate()
    {
        offset += Time.deltaTime * speed;
        renderer.material.mainTextureOffset = new Vector2 ( offset % 1,0);
    }
}
