/*
 * Scrolls the main texture offset of the renderer's material over time.
 */
using UnityEngine;

public class TextureOffsetControler : MonoBehaviour
{
    public Vector2 speed; // Speed in units per second.

    void Start()
    {

    }

    void Update()
    {
        float offsetX = 0;
        // Only positive speeds scroll, and the offset wraps into 0..1: time 3.5 at speed 0.4 gives
        // 0.4.
        if (speed.x > 0) offsetX = Time.time * speed.x % 1;

        float offsetY = 0;
        if (speed.y > 0) offsetY = Time.time * speed.y % 1;

        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetX, offsetY);
    }
}
