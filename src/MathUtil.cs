using UnityEngine;

/// <summary>
/// Interpolation and range helpers for the camera, the weapon zoom and the animals' turns.
/// </summary>
public class MathUtil
{
    /// <summary>
    /// Maps value from the range inMin..inMax onto outMin..outMax, clamped to the ends.
    /// </summary>
    public static float ClampScale(float value, float inMin, float inMax, float outMin, float outMax)
    {
        float t = Mathf.Clamp01((value - inMin) / (inMax - inMin));
        return outMin + (outMax - outMin) * t;
    }

    /// <summary>
    /// From from to to along a smoothstep curve (3t² - 2t³): slow at both ends; t is clamped to 0..1.
    /// </summary>
    public static float SmoothLerp(float from, float to, float t)
    {
        t = Mathf.Clamp01(t);
        return from + (to - from) * (t * t * (3f - 2f * t));
    }

    /// <summary>
    /// From from to to along a half cosine: slow at both ends, halfway at t 0.5; t is clamped to
    /// 0..1.
    /// </summary>
    public static float SmoothLerpTo(float from, float to, float t)
    {
        t = Mathf.Clamp01(t);
        return from + (to - from) * (0.5f - 0.5f * Mathf.Cos(t * Mathf.PI));
    }

    /// <summary>
    /// Vector3 from from to to along a smoothstep curve, as Mathf.SmoothStep does for floats.
    /// </summary>
    public static Vector3 SmoothStep(Vector3 from, Vector3 to, float t)
    {
        t = Mathf.Clamp01(t);
        return Vector3.Lerp(from, to, t * t * (3f - 2f * t));
    }

    /// <summary>
    /// An angle in degrees brought into -180..180, so 350 becomes -10.
    /// </summary>
    public static float WrapDegrees(float degrees)
    {
        degrees = degrees % 360f;
        if (degrees > 180f)
        {
            degrees -= 360f;
        }
        else if (degrees < -180f)
        {
            degrees += 360f;
        }
        return degrees;
    }
}
