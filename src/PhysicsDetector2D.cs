/*
 * Relays Unity's 2D trigger enter, stay and exit messages as C# events so other code can react to
 * this object's collisions.
 */
using UnityEngine;
 
public class PhysicsDetector2D : MonoBehaviour
{
    // Delegates & events.
    public delegate void Detector2DHandler(Collider2D other);

    /// <summary>
    /// An event stays null with no subscribers, which is why each handler checks before invoking.
    /// </summary>
    public event Detector2DHandler OnTriggerEnter;
    public event Detector2DHandler OnTriggerStay;
    public event Detector2DHandler OnTriggerExit;
         
    // Trigger detected.
    void OnTriggerEnter2D(Collider2D other)
    {
        if (OnTriggerEnter != null)
            OnTriggerEnter(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (OnTriggerStay != null)
            OnTriggerStay(other);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (OnTriggerExit != null)
            OnTriggerExit(other);
    }
}
