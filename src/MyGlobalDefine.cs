using UnityEngine;

public class MyGlobalDefine
{
    /// <summary>
    /// Reference layout of 800 by 480.
    /// </summary>
    public const float float_0 = 800.0f;
    public const float float_1 = 480.0f;

    public static bool bool_0 = false;
    public static Vector2 vector2_0;
    public static Vector2 vector2_1;

    public static float GetScreenDPI()
    {
        float dpi = Screen.dpi;
        // Screen.dpi is 0 when the platform cannot report it.
        if( dpi <= 0.0f)
        {
            dpi = 200.0f;
        }
        return dpi;
    }

    public static Vector2 GetScreenScale()
    {
        if (!bool_0)
        {
            init();
        }
        return vector2_0;
    }

    public static Vector2 GetScreenScaleRec()
    {
        if (!bool_0)
        {
            init();
        }
        return vector2_1;
    }

    /// <summary>
    /// Computed once, so later resolution changes are not picked up. Example at 1280x720: scale 1.6
    /// and 1.5, reciprocal 0.625 and 0.667. Every factor is clamped to 0.6–1.8.
    /// </summary>
    public static void init()
    {
        vector2_0.x = Mathf.Clamp(Screen.width / float_0, 0.6f, 1.8f);
        vector2_0.y = Mathf.Clamp(Screen.height / float_1, 0.6f, 1.8f);

        vector2_1.y = Mathf.Clamp(float_1 / Screen.height, 0.6f, 1.8f);
        vector2_1.x = Mathf.Clamp(float_0 / Screen.width, 0.6f, 1.8f);

        bool_0 = true;
    }
}
