// Stand-in for the Unity player loop: the scene's objects, the script lifecycle (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), coroutines, Invoke,
// deferred Destroy and level loading, run in fixed frames of 1/30 s of game time.
// The start (player/) and the tests drive it through the public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        private static AsyncOperation pendingLevel;

        /// <summary>Exceptions thrown by the game's code; the player logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static int Suspend;
        internal static bool BuildingAsset;

        public static bool QuitRequested { get; internal set; }

        /// <summary>The folder holding Resources/ and Scenes/.</summary>
        public static string ContentRoot = AppContext.BaseDirectory;

        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>Forgets every object and all time: a fresh player, as at the program's start.</summary>
        public static void Reset()
        {
            // The old player's scripts end as they do when it quits (OnDisable, OnDestroy), so what
            // they hold in statics (singletons, lists, message handlers) is let go.
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            pendingLevel = null;
            Suspend = 0;
            QuitRequested = false;
            Time.Reset();
            // The seed is fixed on every reset, whereas Unity's player starts from a seed that
            // differs between runs.
            Random.seed = 0;
            Input.Clear();
            Resources.ClearCache();
            PlayerPrefs.Reload();
        }

        /// <summary>Loads a scene list now; false when Scenes/name.txt does not exist.</summary>
        public static bool Start(string scene)
        {
            if (!SceneExists(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded: there is no Scenes/" + scene + ".txt");
                return false;
            }
            LoadLevelNow(scene);
            return true;
        }

        public static bool SceneExists(string scene)
        {
            return File.Exists(Path.Combine(ContentRoot, "Scenes", scene + ".txt"));
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance();
            if (pendingLevel != null)
            {
                AsyncOperation op = pendingLevel;
                pendingLevel = null;
                LoadLevelNow(op.sceneName);
                op.isDone = true;
            }
            List<Component> live = LiveComponents();
            foreach (Component c in live)
            {
                if (!c.started && c is MonoBehaviour && IsLive(c))
                {
                    c.started = true;
                    IEnumerator routine = CallReturning(c, "Start", null) as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine((MonoBehaviour)c, routine, "Start");
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed step
            // (0.02 s by default), zero or more times per frame.
            Broadcast(live, "FixedUpdate");
            Triggers.Step();
            Broadcast(live, "Update");
            RunInvokes();
            StepCoroutines(false);
            Broadcast(live, "LateUpdate");
            // Engine components such as animation, particles and rigidbodies step after LateUpdate
            // here. Unity evaluates animation after Update and before LateUpdate, and moves
            // rigidbodies in its physics step after FixedUpdate.
            foreach (Component c in live)
            {
                if (!(c is MonoBehaviour) && IsLive(c))
                {
                    Guard(c.EngineUpdate);
                }
            }
            Broadcast(live, "OnGUI");
            StepCoroutines(true);
            RunDestroyQueue();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time (unscaled).</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>A new object carrying the component, its serialized fields bound as a scene list would; the object
        /// stands for the one a developer drops the script on, so (as missing art) it answers engine and NGUI component look-ups.</summary>
        public static Component Spawn(Type type)
        {
            GameObject go = new GameObject(type.Name);
            go.blank = true;
            Suspend++;
            Component c = go.AddComponent(type);
            SceneList.BindUnset(c, null);
            Suspend--;
            Wake(go);
            return c;
        }

        /// <summary>The live component of the given type name in the scene (the first one).</summary>
        public static Component FindLive(string typeName)
        {
            foreach (Component c in LiveComponents())
            {
                if (c.GetType().Name == typeName || c.GetType().FullName == typeName)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Calls a public method by name on a live component, as an NGUI button wired to it does.</summary>
        public static object CallMethod(Component c, string method, object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), method, args.Length);
            if (m == null || !m.IsPublic)
            {
                throw new MissingMethodException(c.GetType().Name, method);
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] converted = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                converted[i] = args[i] is string ? SceneList.ParseValue((string)args[i], ps[i].ParameterType, null) : args[i];
            }
            object result = null;
            Guard(() => result = m.Invoke(c, converted));
            return result;
        }

        /// <summary>Makes the components of an assembly (the game's) known to the scene lists.</summary>
        public static void LoadAssemblyOf(Type type)
        {
            Assembly.Load(type.Assembly.GetName());
        }

        public static Type FindComponentType(string name)
        {
            return SceneList.FindType(name);
        }

        /// <summary>True for a blank placeholder (missing art).</summary>
        public static bool IsBlank(GameObject go)
        {
            return go.blank;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed).ToArray();
        }

        /// <summary>Every object of the scene, in creation order.</summary>
        public static GameObject[] AllObjects()
        {
            return SceneObjects().ToArray();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            objects.Remove(go);
        }

        internal static bool IsStandIn(Type type)
        {
            return type.Assembly == typeof(GameObject).Assembly;
        }

        internal static Object[] FindAll(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        private static bool IsLive(Component c)
        {
            return !c.destroyed && c.owner != null && c.owner.activeInHierarchy && c.IsEnabled;
        }

        private static List<Component> LiveComponents()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    list.AddRange(go.components);
                }
            }
            return list;
        }

        private static void Broadcast(List<Component> live, string message)
        {
            foreach (Component c in live)
            {
                if (c is MonoBehaviour && c.started && IsLive(c))
                {
                    Call(c, message, null, false);
                }
            }
        }

        /// <summary>Sends OnApplicationPause / OnApplicationFocus / OnApplicationQuit to every live script.</summary>
        public static void SendToAll(string message, object value)
        {
            foreach (Component c in LiveComponents())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    Call(c, message, value, true);
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (Suspend == 0 && c.owner.activeInHierarchy)
            {
                WakeComponent(c);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (Suspend > 0)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!wasActive && now)
            {
                Wake(go);
            }
            else if (wasActive && !now)
            {
                Sleep(go);
            }
        }

        internal static void Wake(GameObject root)
        {
            if (Suspend > 0 || !root.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in root.components.ToArray())
            {
                WakeComponent(c);
            }
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Wake(child.gameObject);
                }
            }
        }

        private static void WakeComponent(Component c)
        {
            if (c.destroyed || !c.owner.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null, false);
            }
            if (c.IsEnabled && !c.destroyed && c.owner.activeInHierarchy)
            {
                Call(c, "OnEnable", null, false);
            }
        }

        private static void Sleep(GameObject root)
        {
            foreach (Component c in root.components.ToArray())
            {
                if (c.awoken && c.IsEnabled && !c.destroyed)
                {
                    Call(c, "OnDisable", null, false);
                }
                if (c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, co => true);
                }
            }
            foreach (Transform child in root.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Sleep(child.gameObject);
                }
            }
        }

        internal static void Stopped(Component c)
        {
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c, co => true);
                invokes.RemoveAll(i => i.owner == c);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (!methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(o => o.GetParameters().Length == m.GetParameters().Length))
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                methods[key] = found;
            }
            MethodInfo exact = found.FirstOrDefault(m => m.GetParameters().Length == argCount);
            if (exact == null && argCount == 1)
            {
                exact = found.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            return exact;
        }

        /// <summary>Calls a message on a component; true when the component has that method.</summary>
        internal static bool Call(Component c, string method, object value, bool withValue)
        {
            MethodInfo m = FindMethod(c.GetType(), method, withValue && value != null ? 1 : 0);
            if (m == null)
            {
                return false;
            }
            object[] args = new object[m.GetParameters().Length];
            if (args.Length == 1)
            {
                Type pt = m.GetParameters()[0].ParameterType;
                args[0] = value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
            }
            object result = null;
            Guard(() => result = m.Invoke(c, args));
            // Any message that returns IEnumerator is run as a coroutine here. Unity does so only
            // for some messages, such as Start and the collision events, and not for Awake or
            // Update.
            if (result is IEnumerator && c is MonoBehaviour && method != "Start")
            {
                StartCoroutine((MonoBehaviour)c, (IEnumerator)result, method);
            }
            return true;
        }

        internal static object CallReturning(Component c, string method, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), method, value != null ? 1 : 0);
            if (m == null)
            {
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            object result = null;
            Guard(() => result = m.Invoke(c, args));
            return result;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { owner = owner, methodName = methodName, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            co.stepFrame = Time.frameCount;
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && match(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.waitFor = y;
                if (y is WaitForSeconds)
                {
                    co.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
                }
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (co.stepFrame == Time.frameCount)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.resumeTime;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            // Any other yield, WaitForFixedUpdate among them, resumes at the next frame's step
            // after Update; Unity resumes WaitForFixedUpdate after its physics step.
            return true;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    co.stepFrame = Time.frameCount;
                    Step(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || entry.due > Time.time)
                {
                    continue;
                }
                invokes.Remove(entry);
                if (entry.owner != null)
                {
                    Call(entry.owner, entry.method, null, false);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    if (entry.Key)
                    {
                        entry.Key.DestroyNow();
                    }
                }
            }
        }

        internal static AsyncOperation QueueLevel(string name)
        {
            if (!SceneExists(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded: there is no Scenes/" + name + ".txt");
                return new AsyncOperation { isDone = true };
            }
            pendingLevel = new AsyncOperation { sceneName = name };
            return pendingLevel;
        }

        private static void LoadLevelNow(string name)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                {
                    go.DestroyNow();
                }
            }
            Application.loadedLevelName = name;
            List<GameObject> roots;
            Suspend++;
            try
            {
                roots = SceneList.Build(Path.Combine(ContentRoot, "Scenes", name + ".txt"));
            }
            finally
            {
                Suspend--;
            }
            foreach (GameObject go in roots)
            {
                Wake(go);
            }
            // The argument is always 0 here; Unity passes the build index of the level just
            // loaded.
            SendToAll("OnLevelWasLoaded", 0);
        }
    }
}
