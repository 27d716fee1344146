// Stand-in for Unity's GameObject: components, activation with the script lifecycle, messages and finders.
// A blank placeholder (missing art) answers GetComponent<T>() for engine and NGUI types with a blank T.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool activeFlag = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        internal bool blank;

        /// <summary>
        /// Any int is stored here with no range check, unlike Unity, which only accepts layers 0 to
        /// 31 and reports an error for any other value.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which rejects a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineHost.BuildingAsset;
            AddComponentInternal(new Transform());
            if (!isAsset)
            {
                EngineHost.Register(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeFlag || isAsset || destroyed)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get { return activeFlag; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (value == activeFlag)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeFlag = value;
            EngineHost.ActivationChanged(this, wasActive);
        }

        public void SetActiveRecursively(bool state)
        {
            bool wasActive = activeInHierarchy;
            SetFlagRecursively(state);
            EngineHost.ActivationChanged(this, wasActive);
        }

        private void SetFlagRecursively(bool state)
        {
            activeFlag = state;
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetFlagRecursively(state);
            }
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            AddComponentInternal(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal void AddComponentInternal(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            // Unity's GetComponent never adds a component and returns null when none matches; in
            // this stub, a blank object creates the missing component on the first request, and
            // later calls find that same instance in the list.
            if (blank && !type.IsAbstract && type.IsSubclassOf(typeof(Component)) && EngineHost.IsStandIn(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (activeInHierarchy || isAsset)
            {
                Component c = GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in transform.children)
            {
                Component c = child.gameObject.GetComponentInChildren(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        private void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !activeSelf && !isAsset)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, list);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= EngineHost.Call(c, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.activeInHierarchy && go.MatchesPath(name))
                {
                    return go;
                }
            }
            return null;
        }

        private bool MatchesPath(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            Transform t = transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !path.StartsWith("/") || t == null;
        }

        internal GameObject Clone(Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            EngineHost.Suspend++;
            try
            {
                copy = CloneTree(map);
                copy.name = name + "(Clone)";
                foreach (Object o in map.Values)
                {
                    if (o is Component)
                    {
                        ((Component)o).RemapReferences(map);
                    }
                }
            }
            finally
            {
                EngineHost.Suspend--;
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            EngineHost.Wake(copy);
            return copy;
        }

        private GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name);
            map[this] = copy;
            copy.activeFlag = activeFlag;
            copy.layer = layer;
            copy.tag = tag;
            copy.blank = blank;
            Transform t = copy.transform;
            t.localPosition = transform.localPosition;
            t.localRotation = transform.localRotation;
            t.localScale = transform.localScale;
            map[transform] = t;
            foreach (Component c in components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = c.CloneRaw();
                copy.AddComponentInternal(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CloneTree(map);
                childCopy.transform.SetParent(t, false);
            }
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                c.Teardown(wasActive);
            }
            destroyed = true;
            transform.DetachFromParent();
            EngineHost.Unregister(this);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
