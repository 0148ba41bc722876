// Unity engine stand-in: the frame loop that Unity runs and this program's host and tests drive
// (Engine.Step/Run/Settle), with the lifecycle calls, Invoke, coroutines and end-of-frame Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal object m_waitOn;
        internal float m_waitUntil;
        internal bool m_done;
    }

    public static class Engine
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroys = new List<Object>();
        static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
        static string s_pendingLevel;
        internal static int s_pendingRequests;

        /// <summary>True while views are being built as assets: their objects are not in the scene.</summary>
        public static bool BuildingAssets;

        /// <summary>A web request is pending or a level is about to load.</summary>
        public static bool Busy
        {
            get { return s_pendingRequests > 0 || s_pendingLevel != null; }
        }

        internal static void Register(GameObject go)
        {
            if (!s_objects.Contains(go))
            {
                s_objects.Add(go);
            }
        }

        internal static List<GameObject> Objects()
        {
            return s_objects.FindAll(go => !go.m_destroyed);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.m_started && Running(mb))
                {
                    mb.m_started = true;
                    IEnumerator routine = Invoke(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
            CallAll("Update");
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.time > Time.time || !s_invokes.Contains(e))
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    s_invokes.Remove(e);
                }
                if (!e.owner.m_destroyed)
                {
                    Invoke(e.owner, e.method);
                }
            }
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (!c.m_done && Ready(c))
                {
                    Advance(c);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
            CallAll("LateUpdate");
            foreach (Object d in s_destroys.ToArray())
            {
                s_destroys.Remove(d);
                DestroyNow(d);
            }
            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                foreach (GameObject go in Objects())
                {
                    if (go.transform.parent == null && !go.m_persistent)
                    {
                        DestroyNow(go);
                    }
                }
                Application.loadedLevelName = level;
                // Counts loads instead of giving the scene's build index as Unity does;
                // OnLevelWasLoaded receives this count.
                Application.loadedLevel++;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    Call(mb, "OnLevelWasLoaded", Application.loadedLevel, false);
                }
            }
        }

        /// <summary>Runs frames of 50 ms until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.0001f)
            {
                Step(Math.Min(0.05f, end - Time.time));
            }
        }

        /// <summary>Runs frames until no web request or level load is pending, then a few more so
        /// that what they started has run; gives up after the given real time.</summary>
        public static void Settle(float maxRealSeconds = 30f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(maxRealSeconds);
            int quiet = 0;
            while (quiet < 5 && DateTime.UtcNow < end)
            {
                bool busy = Busy;
                Step(0.02f);
                if (busy)
                {
                    quiet = 0;
                    Thread.Sleep(5);
                }
                else
                {
                    quiet++;
                }
            }
        }

        /// <summary>Destroys every object (and what their OnDestroy makes) and clears the loop's state
        /// (tests start from here).</summary>
        public static void Reset()
        {
            for (int round = 0; round < 10 && Objects().Count > 0; round++)
            {
                foreach (GameObject go in Objects())
                {
                    if (go.transform.parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            s_objects.Clear();
            s_invokes.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_pendingLevel = null;
            s_pendingRequests = 0;
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
            Time.Reset();
        }

        internal static void LoadLevel(string name)
        {
            s_pendingLevel = name;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects())
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour)
                    {
                        list.Add((MonoBehaviour)c);
                    }
                }
            }
            return list;
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_onEnabled;
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.m_started && Running(mb))
                {
                    Invoke(mb, method);
                }
            }
        }

        /// <summary>Brings the behaviours of a tree in line with its activation: Awake once, then
        /// OnEnable or OnDisable as each becomes running or stops.</summary>
        internal static void Sync(GameObject root)
        {
            if (!root.m_live || root.m_destroyed)
            {
                return;
            }
            foreach (GameObject go in root.Tree())
            {
                bool active = go.activeInHierarchy && !go.m_destroyed;
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed)
                    {
                        continue;
                    }
                    if (active && !mb.m_awoken)
                    {
                        mb.m_awoken = true;
                        Invoke(mb, "Awake");
                    }
                    bool run = go.activeInHierarchy && !go.m_destroyed && mb.m_enabled && !mb.m_destroyed;
                    if (run && !mb.m_onEnabled)
                    {
                        mb.m_onEnabled = true;
                        Invoke(mb, "OnEnable");
                    }
                    else if (!run && mb.m_onEnabled)
                    {
                        mb.m_onEnabled = false;
                        Invoke(mb, "OnDisable");
                        if (!go.activeInHierarchy)
                        {
                            StopCoroutines(mb, null);
                        }
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            s_destroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null)
                {
                    DestroyComponent(c);
                }
                obj.m_destroyed = true;
                return;
            }
            List<GameObject> tree = go.Tree();
            foreach (GameObject g in tree)
            {
                g.m_destroyed = true;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    DestroyComponent(c);
                }
                s_objects.Remove(g);
            }
            go.transform.SetParentRaw(null);
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.m_destroyed)
            {
                if (mb.m_onEnabled)
                {
                    mb.m_onEnabled = false;
                    Invoke(mb, "OnDisable");
                }
                if (mb.m_awoken)
                {
                    Invoke(mb, "OnDestroy");
                }
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
            }
            c.m_destroyed = true;
            if (!(c is Transform))
            {
                c.m_gameObject.m_components.Remove(c);
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo[] found;
            if (!s_methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                s_methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a method by name as Unity does (private too; with the value when it takes
        /// one); a method that returns IEnumerator runs as a coroutine when asked.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value, bool startRoutine)
        {
            MethodInfo[] methods = Methods(mb.GetType(), name);
            MethodInfo chosen = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value))
                {
                    chosen = m;
                    break;
                }
                if (ps.Length == 0 && (chosen == null || value == null))
                {
                    chosen = m;
                }
                else if (ps.Length == 1 && value == null && chosen == null && !ps[0].ParameterType.IsValueType)
                {
                    chosen = m;
                }
            }
            if (chosen == null)
            {
                return false;
            }
            object result = Run(mb, chosen, chosen.GetParameters().Length == 1 ? new object[] { value } : null);
            if (startRoutine && result is IEnumerator)
            {
                StartCoroutine(mb, (IEnumerator)result, name);
            }
            return true;
        }

        /// <summary>Calls the method of that name that takes nothing (a lifecycle message, an
        /// Invoke); null when there is none.</summary>
        internal static object Invoke(MonoBehaviour mb, string name)
        {
            MethodInfo m = Array.Find(Methods(mb.GetType(), name), x => x.GetParameters().Length == 0);
            return m == null ? null : Run(mb, m, null);
        }

        /// <summary>What the method throws is logged, as Unity does, and the call gives null.</summary>
        static object Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = mb, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_invokes.RemoveAll(e => e.owner == mb && (method == null || e.method == method));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { m_owner = mb, m_methodName = methodName };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string methodName)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == mb && (methodName == null || c.m_methodName == methodName))
                {
                    c.m_done = true;
                }
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_waitOn is WaitForSeconds)
            {
                return Time.time >= c.m_waitUntil;
            }
            if (c.m_waitOn is WWW)
            {
                return ((WWW)c.m_waitOn).isDone;
            }
            if (c.m_waitOn is Coroutine)
            {
                return ((Coroutine)c.m_waitOn).m_done;
            }
            // FixedUpdate is never called in this stub, unlike Unity; a WaitForFixedUpdate resumes
            // on the next Step, as null does.
            return true;
        }

        static void Advance(Coroutine c)
        {
            while (c.m_stack.Count > 0)
            {
                if (c.m_owner.m_destroyed)
                {
                    c.m_done = true;
                    return;
                }
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    more = false;
                }
                if (!more)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)current);
                    continue;
                }
                c.m_waitOn = current;
                if (current is WaitForSeconds)
                {
                    c.m_waitUntil = Time.time + ((WaitForSeconds)current).m_seconds;
                }
                return;
            }
            c.m_done = true;
        }
    }
}
