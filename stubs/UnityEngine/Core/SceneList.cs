// Stand-in for Unity's serialized scenes and prefabs: a plain indented text, one object a line.
//   Name | Component Component(field=value; field=value) | active=false layer=8 tag=T pos=x,y,z rot=x,y,z scale=x,y,z prefab=Path
// Two spaces of indent make a child. Values: numbers, bools, enum names, vectors "x,y,z", arrays
// "a,b,c" (vectors in an array as "(x,y,z)"), references by object name within the list, "#N" for
// an array of N blank placeholders, curves as their keys "(time,value),(time,value)". A public or
// [SerializeField] field of an engine or NGUI type that the list leaves unset binds to the object of
// the same name in the list, else to a blank child named after the field. prefab=Path copies the
// prefab list Resources/Path.txt in as this object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneList
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        private class Pending
        {
            public Component component;
            public MemberInfo member;
            public string value;
        }

        internal static bool IsPrefabList(string file)
        {
            using (StreamReader reader = new StreamReader(file))
            {
                string first = reader.ReadLine();
                return first != null && first.StartsWith("#prefab");
            }
        }

        internal static GameObject Blank(string name, bool asset)
        {
            bool was = EngineHost.BuildingAsset;
            EngineHost.BuildingAsset = asset;
            GameObject go = new GameObject(name);
            EngineHost.BuildingAsset = was;
            go.blank = true;
            return go;
        }

        internal static List<GameObject> BuildAsset(string file)
        {
            bool was = EngineHost.BuildingAsset;
            EngineHost.BuildingAsset = true;
            EngineHost.Suspend++;
            try
            {
                return Build(file);
            }
            finally
            {
                EngineHost.Suspend--;
                EngineHost.BuildingAsset = was;
            }
        }

        /// <summary>Builds the objects of a list; the caller wakes them.</summary>
        internal static List<GameObject> Build(string file)
        {
            List<GameObject> roots = new List<GameObject>();
            List<GameObject> all = new List<GameObject>();
            List<Component> made = new List<Component>();
            List<Pending> pending = new List<Pending>();
            List<KeyValuePair<int, Transform>> stack = new List<KeyValuePair<int, Transform>>();
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNo++;
                string trimmed = raw.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                {
                    continue;
                }
                int indent = raw.Length - raw.TrimStart(' ').Length;
                string[] sections = trimmed.Split('|');
                string name = sections[0].Trim();
                Dictionary<string, string> props = ParseProps(sections.Length > 2 ? sections[2] : "");
                GameObject go;
                string prefabPath;
                if (props.TryGetValue("prefab", out prefabPath))
                {
                    GameObject prefab = Resources.Load(prefabPath) as GameObject;
                    go = prefab.Clone(null);
                    go.name = name;
                    go.isAsset = EngineHost.BuildingAsset;
                    if (go.isAsset)
                    {
                        MarkAsset(go);
                    }
                }
                else
                {
                    go = new GameObject(name);
                }
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent)
                {
                    stack.RemoveAt(stack.Count - 1);
                }
                if (stack.Count > 0)
                {
                    go.transform.SetParent(stack[stack.Count - 1].Value, false);
                }
                else
                {
                    roots.Add(go);
                }
                stack.Add(new KeyValuePair<int, Transform>(indent, go.transform));
                all.Add(go);
                ApplyProps(go, props, file, lineNo);
                if (sections.Length > 1)
                {
                    foreach (string token in SplitTop(sections[1].Trim(), ' '))
                    {
                        if (token.Length > 0)
                        {
                            made.Add(AddFromToken(go, token, pending, file, lineNo));
                        }
                    }
                }
            }
            foreach (Pending p in pending)
            {
                SetMember(p.component, p.member, ParseValue(p.value, MemberType(p.member), all));
            }
            foreach (Component c in made)
            {
                BindUnset(c, all);
            }
            return roots;
        }

        private static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            EngineHost.Unregister(go);
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        private static Dictionary<string, string> ParseProps(string text)
        {
            Dictionary<string, string> props = new Dictionary<string, string>();
            foreach (string token in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = token.IndexOf('=');
                if (eq > 0)
                {
                    props[token.Substring(0, eq)] = token.Substring(eq + 1);
                }
            }
            return props;
        }

        private static void ApplyProps(GameObject go, Dictionary<string, string> props, string file, int line)
        {
            foreach (KeyValuePair<string, string> p in props)
            {
                switch (p.Key)
                {
                    case "active":
                        go.SetActive(bool.Parse(p.Value));
                        break;
                    case "layer":
                        go.layer = int.Parse(p.Value, CultureInfo.InvariantCulture);
                        break;
                    case "tag":
                        go.tag = p.Value;
                        break;
                    case "pos":
                        go.transform.localPosition = (Vector3)ParseValue(p.Value, typeof(Vector3), null);
                        break;
                    case "rot":
                        go.transform.localRotation = Quaternion.Euler((Vector3)ParseValue(p.Value, typeof(Vector3), null));
                        break;
                    case "scale":
                        go.transform.localScale = (Vector3)ParseValue(p.Value, typeof(Vector3), null);
                        break;
                    case "prefab":
                        break;
                    default:
                        throw new FormatException(file + ":" + line + ": unknown property " + p.Key);
                }
            }
        }

        private static Component AddFromToken(GameObject go, string token, List<Pending> pending, string file, int line)
        {
            int paren = token.IndexOf('(');
            string typeName = paren < 0 ? token : token.Substring(0, paren);
            Type type = FindType(typeName);
            if (type == null)
            {
                throw new FormatException(file + ":" + line + ": no component type " + typeName);
            }
            Component c = go.GetComponent(type);
            if (c == null || c.GetType() != type)
            {
                c = go.AddComponent(type);
            }
            if (paren >= 0)
            {
                string body = token.Substring(paren + 1, token.LastIndexOf(')') - paren - 1);
                foreach (string assignment in SplitTop(body, ';'))
                {
                    int eq = assignment.IndexOf('=');
                    if (eq < 0)
                    {
                        continue;
                    }
                    string field = assignment.Substring(0, eq).Trim();
                    string value = assignment.Substring(eq + 1).Trim();
                    MemberInfo member = FindMember(type, field);
                    if (member == null)
                    {
                        throw new FormatException(file + ":" + line + ": " + typeName + " has no field " + field);
                    }
                    Type mt = MemberType(member);
                    if (IsReference(mt))
                    {
                        pending.Add(new Pending { component = c, member = member, value = value });
                    }
                    else
                    {
                        SetMember(c, member, ParseValue(value, mt, null));
                    }
                }
            }
            return c;
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in all)
                {
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsGenericTypeDefinition)
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            types[name] = found;
            return found;
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // Private fields without [SerializeField] and writable properties can be set from
                // the list here too, whereas Unity's serialization fills only public or
                // [SerializeField] fields and never properties.
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    return f;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    return p;
                }
            }
            return null;
        }

        private static Type MemberType(MemberInfo member)
        {
            return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
        }

        private static void SetMember(Component c, MemberInfo member, object value)
        {
            if (member is FieldInfo)
            {
                ((FieldInfo)member).SetValue(c, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(c, value);
            }
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        private static bool IsReference(Type t)
        {
            Type e = ElementType(t) ?? t;
            return typeof(Object).IsAssignableFrom(e);
        }

        private static List<string> SplitTop(string text, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '(' || ch == '[')
                {
                    depth++;
                }
                else if (ch == ')' || ch == ']')
                {
                    depth--;
                }
                else if (ch == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start).Trim());
            return parts.Where(p => p.Length > 0 || separator != ' ').ToList();
        }

        private static float F(string s)
        {
            return float.Parse(s.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>A text value as the given type; references are looked up among the list's objects.</summary>
        internal static object ParseValue(string value, Type type, List<GameObject> objects)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                string body = value.Trim();
                if (body.StartsWith("[") && body.EndsWith("]"))
                {
                    body = body.Substring(1, body.Length - 2);
                }
                List<object> items = new List<object>();
                if (body.StartsWith("#"))
                {
                    int n = int.Parse(body.Substring(1), CultureInfo.InvariantCulture);
                    for (int i = 0; i < n; i++)
                    {
                        items.Add(null);
                    }
                }
                else if (body.Length > 0)
                {
                    foreach (string part in SplitTop(body, ','))
                    {
                        string item = part.StartsWith("(") && part.EndsWith(")") ? part.Substring(1, part.Length - 2) : part;
                        items.Add(ParseValue(item, element, objects));
                    }
                }
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(value);
            }
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                float[] f = value.Split(',').Select(F).ToArray();
                float Get(int i) => i < f.Length ? f[i] : 0f;
                if (type == typeof(Vector3)) return new Vector3(Get(0), Get(1), Get(2));
                if (type == typeof(Vector2)) return new Vector2(Get(0), Get(1));
                if (type == typeof(Vector4)) return new Vector4(Get(0), Get(1), Get(2), Get(3));
                if (type == typeof(Quaternion)) return Quaternion.Euler(Get(0), Get(1), Get(2));
                if (type == typeof(Rect)) return new Rect(Get(0), Get(1), Get(2), Get(3));
                return new Color(Get(0), Get(1), Get(2), f.Length > 3 ? f[3] : 1f);
            }
            if (type == typeof(AnimationCurve))
            {
                // A curve's keys as "(time,value),(time,value)", joined by straight lines.
                AnimationCurve curve = new AnimationCurve();
                foreach (string key in SplitTop(value, ','))
                {
                    float[] k = key.Trim('(', ')').Split(',').Select(F).ToArray();
                    curve.AddKey(k[0], k[1]);
                }
                return curve;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return FindReference(value, type, objects);
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            throw new FormatException("cannot read '" + value + "' as " + type.Name);
        }

        private static object FindReference(string value, Type type, List<GameObject> objects)
        {
            if (value.Length == 0 || value == "null")
            {
                return null;
            }
            if (objects != null)
            {
                foreach (GameObject go in objects)
                {
                    if (go.name == value || Path(go).EndsWith("/" + value))
                    {
                        return AsType(go, type);
                    }
                }
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Object res = Resources.Load(value);
                if (res is GameObject)
                {
                    return AsType((GameObject)res, type);
                }
            }
            return Resources.Load(value, type);
        }

        private static string Path(GameObject go)
        {
            Transform p = go.transform.parent;
            return (p == null ? "" : Path(p.gameObject)) + "/" + go.name;
        }

        private static object AsType(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return go;
            }
            return go.GetComponent(type);
        }

        /// <summary>Binds the unset serialized engine and NGUI references of a game script (see the file's top).</summary>
        internal static void BindUnset(Component c, List<GameObject> objects)
        {
            for (Type t = c.GetType(); t != null && !EngineHost.IsStandIn(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsDefined(typeof(HideInInspector), false))
                    {
                        continue;
                    }
                    Type element = ElementType(f.FieldType);
                    Type target = element ?? f.FieldType;
                    if (!(target == typeof(GameObject) || (typeof(Component).IsAssignableFrom(target) && EngineHost.IsStandIn(target))))
                    {
                        continue;
                    }
                    object current = f.GetValue(c);
                    if (element != null)
                    {
                        IList list = current as IList;
                        if (list == null)
                        {
                            f.SetValue(c, ParseValue("", f.FieldType, objects));
                            continue;
                        }
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (!(list[i] as Object))
                            {
                                list[i] = AsType(Blank(f.Name + i, c.gameObject.isAsset, c.transform), target);
                            }
                        }
                        continue;
                    }
                    if (current as Object)
                    {
                        continue;
                    }
                    GameObject named = objects == null ? null : objects.FirstOrDefault(o => o.name == f.Name) ?? objects.FirstOrDefault(o => string.Equals(o.name, f.Name, StringComparison.OrdinalIgnoreCase));
                    object bound = named == null ? null : AsType(named, target);
                    if (bound == null)
                    {
                        bound = AsType(Blank(f.Name, c.gameObject.isAsset, c.transform), target);
                    }
                    f.SetValue(c, bound);
                }
            }
        }

        private static GameObject Blank(string name, bool asset, Transform parent)
        {
            GameObject go = Blank(name, asset);
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
