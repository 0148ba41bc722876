// Unity engine stand-in (only what the game's scripts call): the base of every engine object,
// with Instantiate as a deep copy of the object tree and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // Any other object comes back itself, not copied. Unity makes a new copy of such
                // an object too, for example a material or a texture.
                return original;
            }
            GameObject source = go != null ? go : comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.Activate();
            return go != null ? copy : map[comp];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParentRaw(parent);
            foreach (Component c in source.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = copy;
                copy.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.m_children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f, t))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            Behaviour b = from as Behaviour;
            if (b != null)
            {
                ((Behaviour)to).m_enabled = b.m_enabled;
            }
        }

        /// <summary>What the editor keeps in a prefab: public and [SerializeField] fields, and all the
        /// state of the engine's and NGUI's own components.</summary>
        internal static bool Serialized(FieldInfo f, Type declaring)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false) || declaring.Assembly == typeof(Object).Assembly;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other reference, a dictionary for one, stays shared with the original. Unity
            // does not serialize dictionaries, so its copy keeps what its own field initializer
            // made.
            return value;
        }

        /// <summary>The live objects of that type (game objects, or components on active objects).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.Objects())
            {
                // A game object is listed here even when it is inactive. Unity's FindObjectsOfType
                // leaves inactive objects out.
                if (go is T)
                {
                    list.Add((T)(Object)go);
                }
                else if (go.activeInHierarchy)
                {
                    list.AddRange(go.GetComponents<T>());
                }
            }
            return list.ToArray();
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go != null)
            {
                go.transform.root.gameObject.m_persistent = true;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>AddComponent adds the required component first, where the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
