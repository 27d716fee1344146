// Stand-in for Unity's Skybox: a camera's own sky; draws nothing.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
    }
}
