// Stand-in for NGUI's UIScrollView: moves its panel's content under the panel's clip region. A
// move shifts the object and shifts the panel's clipOffset back, so the region stays put on the
// screen while the content slides.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public Movement movement = Movement.Horizontal;

    bool mSpring;
    Vector3 mSpringTarget;
    float mSpringStrength;
    float mSpringThreshold;

    internal bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    internal bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    /// <summary>
    /// Scrolls back to the start: the content's top-left corner to the clip region's top-left
    /// corner, along the axes the view moves on.
    /// </summary>
    public void ResetPosition()
    {
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null || !enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        mSpring = false;
        Vector2 min, max;
        if (!GetContentBounds(out min, out max) || min.x == max.x || min.y == max.y)
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        float cx = min.x + clip.z * 0.5f;
        float cy = max.y - clip.w * 0.5f;
        Vector3 move = new Vector3(canMoveHorizontally ? clip.x - cx : 0f, canMoveVertically ? clip.y - cy : 0f, 0f);
        MoveBy(move);
    }

    /// <summary>Starts a spring towards that local position; it eases in over the next frames.</summary>
    internal void SpringTo(Vector3 target, float strength)
    {
        mSpringTarget = target;
        mSpringStrength = strength;
        mSpringThreshold = (target - transform.localPosition).sqrMagnitude * 0.00001f;
        mSpring = true;
    }

    void Update()
    {
        if (!mSpring)
        {
            return;
        }
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, mSpringTarget, 1f - (float)Math.Exp(-mSpringStrength * RealTime.deltaTime));
        if ((mSpringTarget - after).sqrMagnitude <= mSpringThreshold)
        {
            after = mSpringTarget;
            mSpring = false;
        }
        MoveBy(after - before);
    }

    void MoveBy(Vector3 delta)
    {
        if (delta == Vector3.zero)
        {
            return;
        }
        transform.localPosition = transform.localPosition + delta;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = panel.clipOffset - new Vector2(delta.x, delta.y);
        }
    }

    /// <summary>Rectangle around the enabled widgets under the view, in the view's own space.</summary>
    bool GetContentBounds(out Vector2 min, out Vector2 max)
    {
        min = new Vector2(float.MaxValue, float.MaxValue);
        max = new Vector2(float.MinValue, float.MinValue);
        bool any = false;
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            if (!widgets[i].enabled)
            {
                continue;
            }
            Vector3[] corners = widgets[i].worldCorners;
            for (int c = 0; c < 4; c++)
            {
                Vector3 p = transform.InverseTransformPoint(corners[c]);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                any = true;
            }
        }
        return any;
    }
}
