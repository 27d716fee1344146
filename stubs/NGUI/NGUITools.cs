// Stand-in for NGUI's NGUITools: activation helpers, adding children and sprites, and fitting
// widget colliders.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>True when the object exists and is active in the hierarchy.</summary>
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>A copy of the prefab under the parent, at its origin with scale one and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        return AddMyChild(parent, go);
    }

    /// <summary>Puts an existing object under the parent the way AddChild places a new copy.</summary>
    public static GameObject AddMyChild(GameObject parent, GameObject go)
    {
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// A new child object "Sprite" carrying a 100x100 UISprite of the atlas, drawn above the
    /// widgets already under the parent.
    /// </summary>
    public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        int depth = -1;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            depth = Mathf.Max(depth, widgets[i].depth);
        }
        GameObject child = new GameObject("Sprite");
        AddMyChild(go, child);
        UISprite sprite = child.AddComponent<UISprite>();
        sprite.width = 100;
        sprite.height = 100;
        sprite.depth = depth + 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>Tells the widgets under the object that their parents changed, so they find their panel again.</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].ParentHasChanged();
        }
    }

    /// <summary>Fits the object's BoxCollider to its widget, its size scaled by the given factors.</summary>
    public static void ExtendWidgetCollider(GameObject go, Vector2 scale)
    {
        UpdateWidgetCollider(go, scale);
    }

    internal static void UpdateWidgetCollider(GameObject go, Vector2 scale)
    {
        if (go == null)
        {
            return;
        }
        BoxCollider box = go.GetComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (box == null || w == null)
        {
            return;
        }
        Vector2 min, max;
        w.GetLocalRect(out min, out max);
        box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, box.center.z);
        box.size = new Vector3((max.x - min.x) * scale.x, (max.y - min.y) * scale.y, box.size.z);
    }

    /// <summary>
    /// The camera that draws the layer: an event camera (UICamera) first, then any enabled
    /// camera in an active object.
    /// </summary>
    internal static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        Camera cam = UICamera.FindCameraForLayer(mask);
        if (cam != null)
        {
            return cam;
        }
        Camera[] cams = Object.FindObjectsOfType<Camera>();
        for (int i = 0; i < cams.Length; i++)
        {
            if (cams[i].enabled && cams[i].gameObject.activeInHierarchy && (cams[i].cullingMask & mask) != 0)
            {
                return cams[i];
            }
        }
        return null;
    }
}
