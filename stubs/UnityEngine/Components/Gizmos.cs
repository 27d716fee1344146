// Stand-in for Unity's Gizmos: editor drawing; keeps the colour and draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = new Color(1f, 1f, 1f, 1f);

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }
}
