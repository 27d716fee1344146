// Stand-in for the trigger side of Unity's physics step: when a trigger collider starts to overlap
// another collider (one of the two carrying a Rigidbody), both objects get OnTriggerEnter(other).
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Triggers
    {
        private static HashSet<long> touching = new HashSet<long>();

        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>();
            List<Bounds> bounds = new List<Bounds>();
            List<bool> bodies = new List<bool>();
            foreach (Object o in EngineHost.FindAll(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (c.enabled)
                {
                    colliders.Add(c);
                    bounds.Add(c.bounds);
                    bodies.Add(c.gameObject.GetComponents<Rigidbody>().Length > 0); // a look-up that makes no body on a blank placeholder
                }
            }
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !(bodies[i] || bodies[j]) || !bounds[i].Intersects(bounds[j]))
                    {
                        continue;
                    }
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                        if (b)
                        {
                            b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            touching = now;
        }
    }
}
