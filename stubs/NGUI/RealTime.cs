// Stand-in for NGUI's RealTime: time and per-frame step that ignore Time.timeScale.
using UnityEngine;

public static class RealTime
{
    /// <summary>Real time since startup (Time.realtimeSinceStartup).</summary>
    internal static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>The frame's step of real time, whatever Time.timeScale is.</summary>
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
