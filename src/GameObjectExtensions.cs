/*
 * Extension creating an empty named child under a GameObject.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static GameObject CreateChild(this GameObject parent, string name)
    {
        // Parent is assigned after position and rotation, and Unity keeps the world pose, so the
        // child sits at the parent's position with identity world rotation.
        return new GameObject(name)
        {
            transform = { 
                position = parent.transform.position,
                rotation = Quaternion.identity,
                parent   = parent.transform
            }
        };
    }
}
