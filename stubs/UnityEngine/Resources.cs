// Unity engine stand-in: Resources.Load of the game's views and text assets from the Resources
// folder beside the program (RESOURCES_DIR overrides it), and a blank texture for art, which is
// missing. Prefabs are not written: a view is one line of Views.txt there,
//   <path> : <root scripts> | <children (a/b, or a/b:Script,Script)> | <[child.]member=value ...>
// where a value is @<view path> (a template), a child path (. for the root), a list a,b,c, null,
// or a plain value; active=false leaves that object inactive.
// Each public GameObject or Component field of the view's scripts left unset gets a child named
// after it carrying that component, as the editor's wiring would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, string> s_views;
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        /// <summary>The fields a view sets to null: the wiring leaves them null.</summary>
        static readonly HashSet<KeyValuePair<Component, FieldInfo>> s_nulled = new HashSet<KeyValuePair<Component, FieldInfo>>();

        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("RESOURCES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            if (Views().ContainsKey(path))
            {
                return Prefab(path);
            }
            // Only .txt and .json files become text assets here. Unity also loads .bytes, .xml,
            // .csv and its other text extensions.
            foreach (string ext in new string[] { ".txt", ".json" })
            {
                string file = Path.Combine(Root, path + ext);
                if (path.Length > 0 && File.Exists(file))
                {
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
            }
            // An unknown path, or an empty one, gives a blank 2 by 2 texture here. Unity returns
            // null when nothing is found at the path.
            return new Texture2D(2, 2) { name = path };
        }

        /// <summary>
        /// The body is empty here. Unity releases the asset's memory, and a later Load reads it
        /// again.
        /// </summary>
        public static void UnloadAsset(Object asset)
        {
        }

        static Dictionary<string, string> Views()
        {
            if (s_views == null)
            {
                s_views = new Dictionary<string, string>();
                string file = Path.Combine(Root, "Views.txt");
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0 && !line.StartsWith("#"))
                    {
                        s_views[line.Substring(0, colon).Trim()] = line.Substring(colon + 1);
                    }
                }
            }
            return s_views;
        }

        static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (s_prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            bool building = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            try
            {
                string[] parts = (Views()[path] + "||").Split('|');
                prefab = new GameObject(Path.GetFileName(path), false);
                s_prefabs[path] = prefab;
                foreach (string script in Words(parts[0]))
                {
                    prefab.AddComponent(FindType(script));
                }
                foreach (string child in Words(parts[1]))
                {
                    string[] spec = child.Split(':');
                    GameObject go = Child(prefab.transform, spec[0]);
                    foreach (string script in spec.Length > 1 ? spec[1].Split(',') : new string[0])
                    {
                        go.AddComponent(FindType(script));
                    }
                }
                foreach (string assignment in Words(parts[2]))
                {
                    Assign(prefab, assignment);
                }
                foreach (MonoBehaviour mb in prefab.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    Wire(prefab, mb, 0);
                }
            }
            finally
            {
                Engine.BuildingAssets = building;
            }
            return prefab;
        }

        static string[] Words(string text)
        {
            return text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static GameObject Child(Transform parent, string path)
        {
            foreach (string name in path == "." ? new string[0] : path.Split('/'))
            {
                Transform next = parent.Find(name);
                if (next == null)
                {
                    next = new GameObject(name, false).transform;
                    next.SetParentRaw(parent);
                }
                parent = next;
            }
            return parent.gameObject;
        }

        static Type FindType(string name)
        {
            Type type;
            if (!s_types.TryGetValue(name, out type))
            {
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        Assembly.Load(AssemblyName.GetAssemblyName(dll));
                    }
                    catch (BadImageFormatException)
                    {
                    }
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                    if (type != null)
                    {
                        break;
                    }
                }
                if (type == null)
                {
                    throw new ArgumentException("Views.txt names an unknown script: " + name);
                }
                s_types[name] = type;
            }
            return type;
        }

        static void Assign(GameObject prefab, string assignment)
        {
            int eq = assignment.IndexOf('=');
            string target = assignment.Substring(0, eq);
            string value = assignment.Substring(eq + 1);
            int dot = target.LastIndexOf('.');
            GameObject holder = dot < 0 ? prefab : Child(prefab.transform, target.Substring(0, dot));
            string fieldName = target.Substring(dot + 1);
            foreach (Component c in holder.m_components)
            {
                FieldInfo f = c.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(c, value == "null" ? null : Value(prefab, f.FieldType, value));
                    if (value == "null")
                    {
                        s_nulled.Add(new KeyValuePair<Component, FieldInfo>(c, f));
                    }
                    return;
                }
            }
            foreach (Component c in holder.m_components)
            {
                PropertyInfo p = c.GetType().GetProperty(fieldName);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Value(prefab, p.PropertyType, value));
                    return;
                }
            }
            if (fieldName == "active")
            {
                holder.m_activeSelf = bool.Parse(value);
                return;
            }
            throw new ArgumentException("Views.txt sets an unknown field: " + assignment);
        }

        static object Value(GameObject prefab, Type type, string text)
        {
            if (type.IsArray)
            {
                string[] items = text.Length == 0 ? new string[0] : text.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Value(prefab, type.GetElementType(), items[i]), i);
                }
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject go = text.StartsWith("@") ? Prefab(text.Substring(1)) : Child(prefab.transform, text);
                return type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : (object)(go.GetComponent(type) ?? go.AddComponent(type));
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The editor's wiring: each field of a script that the view leaves unset.</summary>
        static void Wire(GameObject prefab, MonoBehaviour mb, int depth)
        {
            if (mb.GetType().Assembly == typeof(Object).Assembly)
            {
                return;
            }
            foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // A [HideInInspector] field is not wired in the editor: the code sets it.
                if (!Object.Serialized(f, f.DeclaringType) || f.GetValue(mb) != null || f.IsDefined(typeof(HideInInspector), false)
                    || s_nulled.Contains(new KeyValuePair<Component, FieldInfo>(mb, f)))
                {
                    continue;
                }
                Type type = f.FieldType;
                if (type == typeof(string))
                {
                    f.SetValue(mb, "");
                }
                else if (type.IsArray)
                {
                    f.SetValue(mb, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType || type == typeof(Material) || type == typeof(Shader))
                {
                    f.SetValue(mb, Activator.CreateInstance(type));
                }
                else if ((type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) && depth < 3)
                {
                    Transform found = FindDeep(mb.transform, f.Name) ?? FindDeep(prefab.transform, f.Name);
                    // A child inside another script's part (another slot of a row) is that one's own.
                    if (found != null && OwnedByOther(found, mb, prefab))
                    {
                        found = null;
                    }
                    GameObject go = found != null ? found.gameObject : Child(mb.transform, f.Name);
                    if (type == typeof(GameObject))
                    {
                        f.SetValue(mb, go);
                        continue;
                    }
                    Component c = go.GetComponent(type);
                    if (c == null)
                    {
                        c = go.AddComponent(type);
                        if (c is MonoBehaviour)
                        {
                            Wire(prefab, (MonoBehaviour)c, depth + 1);
                        }
                    }
                    f.SetValue(mb, c);
                }
            }
        }

        /// <summary>For a script below the root: whether the found child sits inside another
        /// script's part of the view (another slot of a row, a sibling panel).</summary>
        static bool OwnedByOther(Transform found, MonoBehaviour mb, GameObject prefab)
        {
            if (mb.transform == prefab.transform)
            {
                return false;
            }
            for (Transform t = found.parent; t != null; t = t.parent)
            {
                for (Transform a = mb.transform; a != null; a = a.parent)
                {
                    if (a == t)
                    {
                        return false;
                    }
                }
                foreach (Component c in t.gameObject.m_components)
                {
                    if (c is MonoBehaviour && c.GetType().Assembly != typeof(Object).Assembly)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        static Transform FindDeep(Transform t, string name)
        {
            foreach (Transform child in t.m_children)
            {
                Transform found = child.name == name ? child : FindDeep(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
