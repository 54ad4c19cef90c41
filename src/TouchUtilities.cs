using UnityEngine;

#if UNITY_IOS || UNITY_PLATFORM || UNITY_ANDROID
using Touch = UnityEngine.Touch;
#endif

public static class TouchUtilities
{
    public static bool OnTap
    {
        get
        {
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began
                || Input.GetMouseButtonDown(0);
        }
    }

    public static bool OnTapEnd
    {
        get
        {
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended
                || Input.GetMouseButtonUp(0);
        }
    }

    public static bool Touching
    {
        get
        {
            return Input.touchCount > 0 || Input.GetMouseButton(0);
        }
    }

    public static Vector2 TouchPosition
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android || 
                Application.platform == RuntimePlatform.IPhonePlayer)
                return Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

            else return Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public static bool TouchingCollider(Collider2D collider)
    {
        return TouchingCollider(collider, Camera.main);
    }

    public static bool TouchingCollider(Collider2D collider, Camera camera)
    {
        if (Touching)
            return collider == Physics2D.OverlapPoint(TouchPosition);

        return false;
    }

    public static bool OnColliderTap(Collider2D collider)
    {
        return OnColliderTap(collider, Camera.main, -1);
    }

    public static bool OnColliderTap(Collider2D collider, Camera camera, int layerMask)
    {
        if (OnTap)
            return collider == Physics2D.OverlapPoint(TouchPosition, layerMask);

        return false;
    }

    public static Vector2 GetTouchPosition(int index)
    {
        return Camera.main.ScreenToWorldPoint(Input.GetTouch(index).position);
    }
}
