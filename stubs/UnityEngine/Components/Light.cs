// Stand-in for Unity's Light: a Behaviour that lights nothing (src only finds it).
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
