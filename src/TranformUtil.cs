/*
 * Finds a descendant by exact name using GetComponentsInChildren, whose result includes the object
 * itself and, with no argument, leaves out inactive children; the first match in that order is
 * returned, or null if none matches.
 */
using UnityEngine;

public class TranformUtil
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

    public static Transform FindChildTransform(GameObject go, string name)
    {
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
