/*
 * UI tweener that animates the relative size of a UIStretch on the same object, blending linearly
 * from 'from' to 'to'. The UIStretch is found once and cached, and value maps directly onto its
 * relativeSize, so the object must carry a UIStretch.
 */
using UnityEngine;

public class TweenStretch : UITweener
{
    public Vector2 from, to;

    UIStretch _relativeStretch;
    public UIStretch stretch
    {
        get
        {
            if (_relativeStretch == null)
                _relativeStretch = GetComponent<UIStretch>();
            return _relativeStretch;
        }
    }
    [System.Obsolete("Use 'value' instead")]
    public Vector2 size { get { return value; } set { this.value = value; } }
    public Vector2 value
    {
        get
        {
            return stretch.relativeSize;
        }
        set
        {
            stretch.relativeSize = value;
        }
    }

    /// <summary>
    /// Starts a TweenStretch; the new tween starts from the previous 'to'.
    /// </summary>
    static public TweenStretch Begin(GameObject go, float duration, Vector2 size)
    {
        TweenStretch comp = UITweener.Begin<TweenStretch>(go, duration);
        comp.from = comp.to;
        comp.to = size;

        // With no positive duration the end size is applied at once and the tween is switched off.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }

    /// <summary>
    /// At factor 0.5 with from (1,1) and to (2,3), the relative size becomes (1.5, 2).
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
