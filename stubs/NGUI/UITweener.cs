// Stand-in for NGUI's UITweener: runs a factor from 0 to 1 (or back) over duration seconds after
// delay, shaped by method, once, looping or ping-ponging, and hands each value to OnUpdate. A Once
// tween switches itself off at its end and runs onFinished. Not abstract here, so a blank
// placeholder of the type can exist; its OnUpdate does nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    /// <summary>Real time (RealTime) instead of game time, so a paused game still tweens.</summary>
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    /// <summary>Factor change per second, signed by the direction of play.</summary>
    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
            }
            return mAmountPerDelta;
        }
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= (float)Math.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            if (duration == 0f || (mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
            {
                enabled = false;
            }
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Applies the shaped value of the factor through OnUpdate.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                break;
            case Method.EaseInOut:
                val = val - Mathf.Sin(2f * Mathf.PI * val) / (2f * Mathf.PI);
                break;
            case Method.BounceIn:
                val = 1f - Bounce(1f - val);
                break;
            case Method.BounceOut:
                val = Bounce(val);
                break;
        }
        OnUpdate(val, isFinished);
    }

    // The classic bounce-out curve: four falling arcs that land on 1.
    static float Bounce(float val)
    {
        if (val < 1f / 2.75f)
        {
            return 7.5625f * val * val;
        }
        if (val < 2f / 2.75f)
        {
            val -= 1.5f / 2.75f;
            return 7.5625f * val * val + 0.75f;
        }
        if (val < 2.5f / 2.75f)
        {
            val -= 2.25f / 2.75f;
            return 7.5625f * val * val + 0.9375f;
        }
        val -= 2.625f / 2.75f;
        return 7.5625f * val * val + 0.984375f;
    }

    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward)
        {
            mAmountPerDelta = -mAmountPerDelta;
        }
        enabled = true;
    }

    /// <summary>Back to the start of the current direction (0 forward, 1 in reverse), applied at once.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Takes the tween of that type on the object (adding one if needed) and starts it forward from 0.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.method = Method.Linear;
        comp.enabled = true;
        return comp;
    }

    /// <summary>Applies the tweened value; factor is the shaped 0..1 position of the tween.</summary>
    protected virtual void OnUpdate(float factor, bool isFinished)
    {
    }

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }
}
