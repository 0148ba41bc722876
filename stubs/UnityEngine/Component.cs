// Unity engine stand-in (only what the game's scripts call): components, behaviours with their
// Invoke and coroutines, the transform hierarchy, colliders and the camera.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public Collider collider
        {
            get { return m_gameObject.collider; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.BroadcastMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessageUpwards(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    Engine.Sync(m_gameObject);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnabled;

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Engine.Invoke(this, methodName) as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                // Local position and scale stay as they were, unlike Unity, which keeps the world
                // position and changes the local values to match.
                SetParentRaw(value);
                Engine.Sync(m_gameObject);
            }
        }

        internal void SetParentRaw(Transform p)
        {
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
        }

        public Transform root
        {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public int GetChildCount()
        {
            return m_children.Count;
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>A descendant by name or by path of names ("a/b"), active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public void DetachChildren()
        {
            foreach (Transform child in m_children.ToArray())
            {
                child.parent = null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            // Walks a copy, so children moved away during the loop are all still visited; Unity
            // walks the live children by index and skips some.
            return m_children.ToArray().GetEnumerator();
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }
}
