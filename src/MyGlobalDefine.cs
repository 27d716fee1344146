/*
 * Gives UI scale factors relative to an 800x480 layout, computed on first use and clamped to
 * 0.6–1.8, plus a DPI value that falls back to 200 when the platform reports none.
 */
using UnityEngine;

public class MyGlobalDefine
{
    public const float ReferenceWidth = 800.0f;
    public const float ReferenceHeight = 480.0f;

    public static bool initialized = false;
    public static Vector2 screenScale;
    public static Vector2 screenScaleRec;

    public static float GetScreenDPI()
    {
        float dpi = Screen.dpi;
        if( dpi <= 0.0f)
        {
            dpi = 200.0f;
        }
        return dpi;
    }

    public static Vector2 GetScreenScale()
    {
        if (!initialized)
        {
            init();
        }
        return screenScale;
    }

    public static Vector2 GetScreenScaleRec()
    {
        if (!initialized)
        {
            init();
        }
        return screenScaleRec;
    }

    public static void init()
    {
        // Example: a 1600x960 screen gives 2.0, clamped to 1.8, for screenScale and 0.5, raised to
        // 0.6, for screenScaleRec, so after clamping the two are not exact reciprocals.
        screenScale.x = Mathf.Clamp(Screen.width / ReferenceWidth, 0.6f, 1.8f);
        screenScale.y = Mathf.Clamp(Screen.height / ReferenceHeight, 0.6f, 1.8f);

        screenScaleRec.y = Mathf.Clamp(ReferenceHeight / Screen.height, 0.6f, 1.8f);
        screenScaleRec.x = Mathf.Clamp(ReferenceWidth / Screen.width, 0.6f, 1.8f);

        initialized = true;
    }
}
