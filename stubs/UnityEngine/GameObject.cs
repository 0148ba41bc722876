// Unity engine stand-in (only what the game's scripts call): game objects, their components,
// activation and messages sent by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_live;
        internal bool m_persistent;
        readonly Transform m_transform;

        public GameObject(string name) : this(name, !Engine.BuildingAssets)
        {
            if (m_live)
            {
                Engine.Register(this);
            }
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            m_live = live;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = m_transform.parent;
                return m_activeSelf && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Engine.Sync(this);
        }

        /// <summary>Makes a tree built off-scene (a copy, a view) live: Awake and OnEnable run now.</summary>
        internal void Activate()
        {
            foreach (GameObject go in Tree())
            {
                go.m_live = true;
                Engine.Register(go);
            }
            Engine.Sync(this);
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(this);
            foreach (Transform child in m_transform.m_children)
            {
                list.AddRange(child.gameObject.Tree());
            }
            return list;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in m_transform.m_children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Receive(new List<GameObject> { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Receive(Tree().FindAll(go => go.activeInHierarchy), methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            Receive(chain, methodName, value, options);
        }

        void Receive(List<GameObject> targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed && Engine.Call(mb, methodName, value, true))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>An active object by name, or by path ("a/b") from an object named like its first part.</summary>
        public static GameObject Find(string name)
        {
            // The leading slash is dropped, and nothing here checks that the first part names a
            // root object. In Unity, "/a/b" matches only a root named a.
            string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
            foreach (GameObject go in Engine.Objects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
