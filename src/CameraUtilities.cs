/*
 * Computes an orthographic camera's visible world rectangle and tests other bounds against it;
 * every test rebuilds the rectangle from the camera's current size, aspect and position.
 */
using UnityEngine;

public static class CameraUtilities
{
    public static Bounds GetBounds(Camera camera)
    {
        // orthographicSize is half the view height; for example size 5 and aspect 1.6 give a 10
        // high by 16 wide rectangle centred on the camera.
        float height = camera.orthographicSize * 2;
        float width = camera.aspect * height;

        Vector3 center = camera.transform.position;
        // Depth is zero, so only x and y take part in the tests below.
        Vector3 size   = new Vector3(width, height, 0);
        return new Bounds(center, size);
    }

    public static bool OutsideCamera(Camera camera, Bounds bounds)
    {
        Bounds camera_bounds = GetBounds(camera);

        // True only when the bounds lie wholly past one edge; partial overlap counts as inside.
        return
            bounds.max.x < camera_bounds.min.x ||
            bounds.min.x > camera_bounds.max.x ||
            bounds.max.y < camera_bounds.min.y ||
            bounds.min.y > camera_bounds.max.y;
    }

    public static bool LeftFromCamera(Camera camera, Bounds bounds)
    {
        return bounds.max.x < GetBounds(camera).min.x;
    }

    public static bool RightFromCamera(Camera camera, Bounds bounds)
    {
        return bounds.min.x > GetBounds(camera).max.x;
    }

    public static bool AboveCamera(Camera camera, Bounds bounds)
    {
        return bounds.min.y > GetBounds(camera).max.y;
    }

    public static bool BelowCamera(Camera camera, Bounds bounds)
    {
        return bounds.max.y < GetBounds(camera).min.y;
    }

    public static Vector3 GetRelativePosition(Camera camera, Vector3 worldPosition)
    {
        // Offset from the camera position, using all three axes.
        return worldPosition - camera.transform.position;
    }
}
