// Stand-in for NGUI's UIPanel: the widgets under it share its depth and clip region. Nothing
// draws; the clip region decides which widgets count as visible.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] int mDepth = 0;

    /// <summary>
    /// Clip rectangle in the panel's space: centre (x, y) and size (z, w). A zero size means the
    /// panel does not clip.
    /// </summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 0f, 0f);

    /// <summary>Shift of the clip rectangle, kept opposite to the panel's moves while scrolling.</summary>
    public Vector2 clipOffset = new Vector2(0f, 0f);

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>Asks for the panel's draw calls to be rebuilt; nothing is drawn here, so no work is left.</summary>
    public void SetDirty()
    {
    }

    internal bool clips
    {
        get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; }
    }

    /// <summary>
    /// The region the panel shows, in its own space: the clip rectangle moved by the offset, or
    /// without clipping the whole screen in UI units around the offset.
    /// </summary>
    internal Vector4 finalClipRegion
    {
        get
        {
            if (clips)
            {
                return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w);
            }
            float adjust = 1f;
            UIRoot root = null;
            for (Transform t = transform; t != null && root == null; t = t.parent)
            {
                root = t.GetComponent<UIRoot>();
            }
            if (root != null && Screen.height > 0)
            {
                adjust = (float)root.manualHeight / Screen.height;
            }
            return new Vector4(clipOffset.x, clipOffset.y, Screen.width * adjust, Screen.height * adjust);
        }
    }

    /// <summary>True when the widget's rectangle overlaps the clip region (always, without clipping).</summary>
    internal bool IsVisible(UIWidget w)
    {
        if (!clips)
        {
            return true;
        }
        Vector4 cr = finalClipRegion;
        float left = cr.x - cr.z * 0.5f;
        float right = cr.x + cr.z * 0.5f;
        float bottom = cr.y - cr.w * 0.5f;
        float top = cr.y + cr.w * 0.5f;
        Vector3[] corners = w.worldCorners;
        float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
        for (int i = 0; i < 4; i++)
        {
            Vector3 p = transform.InverseTransformPoint(corners[i]);
            minX = Mathf.Min(minX, p.x);
            maxX = Mathf.Max(maxX, p.x);
            minY = Mathf.Min(minY, p.y);
            maxY = Mathf.Max(maxY, p.y);
        }
        return maxX >= left && minX <= right && maxY >= bottom && minY <= top;
    }
}
