// Stand-in for Unity's Screen and SystemInfo: a 1280x720 Android phone. SystemInfo's values may be
// set by tests to rate another device.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 320f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize = 2048;
        public static int graphicsMemorySize = 512;

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            return true;
        }
    }
}
