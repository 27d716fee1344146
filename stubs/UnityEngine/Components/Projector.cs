// Stand-in for Unity's Projector: keeps its projection settings and material; projects nothing.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public bool orthographic;
        public float orthographicSize = 10f;
        public int ignoreLayers;
        public Material material;
    }
}
