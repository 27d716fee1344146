/*
 * UI tweener that animates the relative offset of a UIAnchor on the same object, blending linearly
 * from 'from' to 'to' by the tween factor. The anchor is looked up once and cached; value reads
 * and writes go straight to its relativeOffset, so the component needs a UIAnchor beside it.
 */
using UnityEngine;

public class TweenAnchor : UITweener
{
    public Vector2 from, to;

    UIAnchor _relativeAnchor;
    public UIAnchor anchor
    {
        get
        {
            if (_relativeAnchor == null)
                _relativeAnchor = GetComponent<UIAnchor>();
            return _relativeAnchor;
        }
    }
    [System.Obsolete("Use 'value' instead")]
    public Vector2 offset { get { return value; } set { this.value = value; } }
    public Vector2 value
    {
        get
        {
            return anchor.relativeOffset;
        }
        set
        {
            anchor.relativeOffset = value;
        }
    }

    /// <summary>
    /// Starts a TweenAnchor; the new tween starts from the previous 'to'.
    /// </summary>
    static public TweenAnchor Begin(GameObject go, float duration, Vector2 offset)
    {
        TweenAnchor comp = UITweener.Begin<TweenAnchor>(go, duration);
        comp.from = comp.to;
        comp.to = offset;

        // A zero or negative duration snaps straight to the end value and disables the tween, so
        // nothing animates.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// At factor 0.25 with from (0,0) and to (1,2), the offset becomes (0.25, 0.5).
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    [ContextMenu("Assume value of 'To'")]
    void SetCurrentValueToEnd() { value = to; }

    [ContextMenu("Assume value of 'From'")]
    void SetCurrentValueToStart() { value = from; }

    [ContextMenu("Set 'To' to current value")]
    public override void SetEndToCurrentValue() { to = value; }

    [ContextMenu("Set 'From' to current value")]
    public override void SetStartToCurrentValue() { from = value; }
}
