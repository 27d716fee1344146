/*
 * Looks up a descendant by exact name. Each method walks the transforms from
 * GetComponentsInChildren, which include the starting object and omit inactive ones, and returns
 * the first whose name compares equal, or null. One overload starts from a GameObject, the other
 * from a Transform.
 */
using UnityEngine;

public class TransformUtil
{
    public static GameObject FindChildGameObject(GameObject go, string name)
    {
        Transform[] allChildren = go.GetComponentsInChildren<Transform>();
        int i = 0;
        for (i = 0; i < allChildren.Length; ++i)
        {
            if (allChildren[i].gameObject.name.CompareTo(name) == 0)
            {
                return allChildren[i].gameObject;
            }

        }
        return null;
    }

    /// <summary>
    /// The search starts at the transform's own game object, so the transform itself can be the
    /// match.
    /// </summary>
    public static Transform FindChildTransform(Transform transform, string name)
    {
        GameObject go = transform.gameObject;
        Transform[] allChildren = go.GetComponentsInChildren<Transform>();
        int i = 0;
        for (i = 0; i < allChildren.Length; ++i)
        {
            if (allChildren[i].gameObject.name.CompareTo(name) == 0)
            {
                return allChildren[i];
            }
        }
        return null;
    }
}
