// Stand-in for Unity's Component and Behaviour: the object a component sits on, the GetComponent
// family and the Unity 4 shortcuts (renderer, camera, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transform; } }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        public Renderer renderer { get { return owner.renderer; } }
        public Camera camera { get { return owner.camera; } }
        public Animation animation { get { return owner.animation; } }
        public Collider collider { get { return owner.collider; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public ParticleSystem particleSystem { get { return owner.particleSystem; } }


        /// <summary>Per-frame work of engine components (animation, particles); called after the scripts' Update.</summary>
        internal virtual void EngineUpdate()
        {
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// A copy as Unity's Instantiate makes it: an engine component keeps all its state; a script
        /// is built new and gets its serialized fields (public or [SerializeField], of a type Unity
        /// serializes), arrays and lists copied.
        /// </summary>
        internal Component CloneRaw()
        {
            Component c;
            if (EngineHost.IsStandIn(GetType()))
            {
                c = (Component)MemberwiseClone();
            }
            else
            {
                c = (Component)Activator.CreateInstance(GetType());
                for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (EngineHost.IsStandIn(t) || IsSerialized(f))
                        {
                            // Values are copied shallowly. An instance of a Serializable class,
                            // alone or in an array or list, is shared with the original, whereas
                            // Unity's Instantiate gives the copy its own instance.
                            object value = f.GetValue(this);
                            f.SetValue(c, value is Array ? ((Array)value).Clone() : value is IList && !f.FieldType.IsArray ? Activator.CreateInstance(f.FieldType, value) : value);
                        }
                    }
                }
            }
            c.ResetForClone();
            return c;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
            {
                return false;
            }
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            // Any value type passes here, while Unity leaves out custom structs that are not
            // marked Serializable.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t));
        }

        internal virtual void ResetForClone()
        {
            awoken = false;
            started = false;
        }

        /// <summary>Points the fields that refer to objects of the copied tree at their copies.</summary>
        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(this);
                    if (value is Object)
                    {
                        Object mapped;
                        if (map.TryGetValue((Object)value, out mapped))
                        {
                            f.SetValue(this, mapped);
                        }
                    }
                    else if (value is Array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array copy = (Array)((Array)value).Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object item = copy.GetValue(i) as Object;
                            Object mapped;
                            if (item != null && map.TryGetValue(item, out mapped))
                            {
                                copy.SetValue(mapped, i);
                            }
                        }
                        f.SetValue(this, copy);
                    }
                    else if (value is IList && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in (IList)value)
                        {
                            Object mapped;
                            copy.Add(item is Object && map.TryGetValue((Object)item, out mapped) ? mapped : item);
                        }
                        f.SetValue(this, copy);
                    }
                }
            }
        }

        internal void Teardown(bool wasActive)
        {
            if (destroyed)
            {
                return;
            }
            if (wasActive && awoken && IsEnabled)
            {
                EngineHost.Call(this, "OnDisable", null, false);
            }
            if (awoken)
            {
                EngineHost.Call(this, "OnDestroy", null, false);
            }
            destroyed = true;
            EngineHost.Stopped(this);
        }

        internal override void DestroyNow()
        {
            // Destroying a Transform takes its whole object here; Unity refuses and logs an error
            // instead.
            if (this is Transform)
            {
                owner.DestroyNow();
                return;
            }
            Teardown(owner.activeInHierarchy);
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag)
                {
                    return;
                }
                enabledFlag = value;
                if (awoken && gameObject != null && gameObject.activeInHierarchy)
                {
                    EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return enabledFlag; }
        }
    }
}
