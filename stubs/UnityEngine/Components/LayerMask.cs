// Stand-in for Unity's LayerMask: a 32-bit mask of layers, interchangeable with int.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }
    }
}
