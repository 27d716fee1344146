// Stand-in for NGUI's UIWidget: a rectangle of the UI with colour, size, pivot and depth. It keeps
// what is set; nothing draws.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    // Smallest size NGUI lets a widget take.
    const int MinSize = 2;

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    /// <summary>When set, a BoxCollider on the widget follows its size.</summary>
    public bool autoResizeBoxCollider = false;

    UIPanel mPanel;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            int w = Mathf.Max(value, MinSize);
            if (w != mWidth)
            {
                mWidth = w;
                if (autoResizeBoxCollider)
                {
                    NGUITools.UpdateWidgetCollider(gameObject, Vector2.one);
                }
            }
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            int h = Mathf.Max(value, MinSize);
            if (h != mHeight)
            {
                mHeight = h;
                if (autoResizeBoxCollider)
                {
                    NGUITools.UpdateWidgetCollider(gameObject, Vector2.one);
                }
            }
        }
    }

    /// <summary>
    /// Visible when enabled in an active object, not fully transparent, and inside its panel's
    /// clip region (when the panel clips).
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (!enabled || !gameObject.activeInHierarchy || mColor.a < 0.001f)
            {
                return false;
            }
            UIPanel p = panel;
            return p == null || p.IsVisible(this);
        }
    }

    /// <summary>
    /// Places the widget so its rectangle has its bottom-left corner at (x, y) in the parent's
    /// space and the given size; position and size are rounded to whole pixels.
    /// </summary>
    public void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        int w = Mathf.Max(Mathf.RoundToInt(width), MinSize);
        int h = Mathf.Max(Mathf.RoundToInt(height), MinSize);
        Vector3 pos = transform.localPosition;
        pos.x = (float)Math.Round(x + po.x * w);
        pos.y = (float)Math.Round(y + po.y * h);
        transform.localPosition = pos;
        this.width = w;
        this.height = h;
    }

    /// <summary>Pivot as a fraction of the size: (0, 0) bottom-left, (1, 1) top-right.</summary>
    internal Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            float x = (p % 3) * 0.5f;
            float y = 1f - (p / 3) * 0.5f;
            return new Vector2(x, y);
        }
    }

    /// <summary>Corners in the widget's own space: bottom-left and top-right.</summary>
    internal void GetLocalRect(out Vector2 min, out Vector2 max)
    {
        Vector2 po = pivotOffset;
        min = new Vector2(-po.x * mWidth, -po.y * mHeight);
        max = new Vector2(min.x + mWidth, min.y + mHeight);
    }

    /// <summary>The four corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    internal Vector3[] worldCorners
    {
        get
        {
            Vector2 min, max;
            GetLocalRect(out min, out max);
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(min.x, min.y, 0f)),
                t.TransformPoint(new Vector3(min.x, max.y, 0f)),
                t.TransformPoint(new Vector3(max.x, max.y, 0f)),
                t.TransformPoint(new Vector3(max.x, min.y, 0f)),
            };
        }
    }

    /// <summary>The nearest UIPanel at or above the widget, found again after a parent change.</summary>
    internal UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                for (Transform t = transform; t != null && mPanel == null; t = t.parent)
                {
                    mPanel = t.GetComponent<UIPanel>();
                }
            }
            return mPanel;
        }
    }

    internal void ParentHasChanged()
    {
        mPanel = null;
    }

    protected virtual void OnEnable()
    {
        mPanel = null;
    }
}
