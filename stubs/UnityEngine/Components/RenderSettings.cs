// Stand-in for Unity's RenderSettings, LightmapSettings and LightmapData: the scene's render values
// and lightmaps, kept as set.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }

    public class LightmapData
    {
    }
}
