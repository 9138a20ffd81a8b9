// The frame loop of the Unity engine stand-in. It is not part of Unity's API: the start (example/)
// and the tests call it to do the engine's part. It keeps every GameObject, runs the scripts'
// lifecycle messages, Update and LateUpdate, coroutines and Invoke timers, and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame that Run and RunUntilIdle step has this fixed length, while a Unity frame's
        /// length follows real time.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        private static List<GameObject> s_All = new List<GameObject>();
        private static List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static List<Timer> s_Timers = new List<Timer>();
        private static List<Object> s_PendingDestroy = new List<Object>();
        private static List<KeyValuePair<string, bool>> s_PendingLoads = new List<KeyValuePair<string, bool>>();
        private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        private static int s_Building;

        /// <summary>Exceptions thrown by scripts; like Unity, the frame goes on after logging them.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        private class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float due;
            public float repeat;
        }

        /// <summary>Destroys every object and clears the clock, the preferences, the device state and the logs.</summary>
        public static void Reset()
        {
            // A script's OnDestroy may make new objects (a singleton asked for again); those go too.
            for (int pass = 0; pass < 10 && s_All.Count > 0; pass++)
            {
                foreach (GameObject go in RootObjects())
                {
                    Object.DestroyImmediate(go);
                }
            }
            s_All.Clear();
            s_Coroutines.Clear();
            s_Timers.Clear();
            s_PendingDestroy.Clear();
            s_PendingLoads.Clear();
            exceptions.Clear();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Application.loadedLevelName = null;
            Application.quitRequested = false;
            Application.openedURLs.Clear();
        }

        internal static void Register(GameObject go)
        {
            s_All.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            s_All.Remove(go);
        }

        internal static void ParentChanged(GameObject go)
        {
        }

        public static GameObject[] AllGameObjects()
        {
            return s_All.ToArray();
        }

        public static GameObject[] RootObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_All)
            {
                if (go.transform.parent == null)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        /// <summary>The path of an object from its root, as "/Root/Child/Grandchild"; the second
        /// and later of siblings with one name are told apart as "Name#2", "Name#3" ...</summary>
        public static string PathOf(GameObject go)
        {
            string path = "";
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                path = "/" + Segment(t) + path;
            }
            return path;
        }

        private static string Segment(Transform t)
        {
            int same = 0;
            if (t.parent != null)
            {
                foreach (Transform sibling in t.parent.m_Children)
                {
                    if (sibling == t)
                    {
                        break;
                    }
                    if (sibling.name == t.name)
                    {
                        same++;
                    }
                }
            }
            return same == 0 ? t.name : t.name + "#" + (same + 1);
        }

        /// <summary>Finds an object by the path that PathOf gives, active or not.</summary>
        public static GameObject FindByPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in RootObjects())
            {
                if (root.name != parts[0])
                {
                    continue;
                }
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    Transform next = null;
                    foreach (Transform child in t.m_Children)
                    {
                        if (Segment(child) == parts[i])
                        {
                            next = child;
                            break;
                        }
                    }
                    t = next;
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // ---- lifecycle ----

        internal static void BeginBuild()
        {
            s_Building++;
        }

        internal static void EndBuild()
        {
            s_Building--;
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (s_Building > 0 || mb == null || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                Call(mb, "OnEnable");
            }
        }

        internal static void ResetLifecycle(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.m_Awoken = false;
                mb.m_Started = false;
            }
        }

        /// <summary>Runs Awake and OnEnable on the active scripts of a tree that was built whole.</summary>
        public static void Awaken(GameObject root)
        {
            if (s_Building > 0 || !root.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in root.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && !mb.m_Awoken)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in root.transform.m_Children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool now)
        {
            if (s_Building > 0)
            {
                return;
            }
            if (now)
            {
                WakeTree(go);
            }
            else
            {
                SleepTree(go);
            }
        }

        private static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                WakeTree(child.gameObject);
            }
        }

        private static void SleepTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed)
                {
                    StopAllCoroutines(mb);
                    Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    SleepTree(child.gameObject);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            Animator animator = b as Animator;
            if (animator != null && value && s_Building == 0 && animator.gameObject != null && animator.gameObject.activeInHierarchy)
            {
                animator.Play();
            }
            MonoBehaviour mb = b as MonoBehaviour;
            if (s_Building > 0 || mb == null || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Wake(mb);
            }
            else if (mb.m_Awoken)
            {
                Call(mb, "OnDisable");
            }
        }

        internal static void ComponentRemoved(Component c, bool wasActive)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Destroyed)
            {
                return;
            }
            if (wasActive && mb.m_Enabled && mb.m_Awoken)
            {
                Call(mb, "OnDisable");
            }
            if (mb.m_Awoken)
            {
                Call(mb, "OnDestroy");
            }
            StopAllCoroutines(mb);
            CancelInvoke(mb, null);
        }

        // ---- reflection ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod)
                    {
                        m = mi;
                        break;
                    }
                }
                if (m != null)
                {
                    break;
                }
            }
            s_Methods[key] = m;
            return m;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            CallMessage(mb, name, null);
        }

        internal static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
                // Any message whose method returns an IEnumerator is started as a coroutine, so
                // Awake or Update written as an iterator runs as one here; Unity reports an error
                // for those and allows it only for Start and some event messages.
                object result = m.Invoke(mb, args);
                if (result is IEnumerator)
                {
                    StartCoroutine(mb, (IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines and timers ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.stack.Push(routine);
            Advance(c);
            if (!c.done)
            {
                s_Coroutines.Add(c);
            }
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    c.stack.Push((IEnumerator)current);
                    continue;
                }
                c.wait = current;
                WaitForSeconds ws = current as WaitForSeconds;
                if (ws != null)
                {
                    c.resumeAt = Time.time + ws.m_Seconds;
                }
                WaitForSecondsRealtime wr = current as WaitForSecondsRealtime;
                if (wr != null)
                {
                    c.resumeAt = Time.realtimeSinceStartup + wr.m_Seconds;
                }
                return;
            }
            c.done = true;
        }

        private static bool Ready(Coroutine c)
        {
            object w = c.wait;
            // A yield of WaitForEndOfFrame or WaitForFixedUpdate resumes in the next coroutine
            // pass, before LateUpdate, just like a yield of null; in Unity the first resumes after
            // the frame has rendered and the second after FixedUpdate.
            if (w == null || w is WaitForEndOfFrame || w is WaitForFixedUpdate)
            {
                return true;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= c.resumeAt;
            }
            if (w is WaitForSecondsRealtime)
            {
                return Time.realtimeSinceStartup >= c.resumeAt;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            if (w is CustomYieldInstruction)
            {
                return !((CustomYieldInstruction)w).keepWaiting;
            }
            return true;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null)
            {
                c.done = true;
                s_Coroutines.Remove(c);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.owner == (object)owner && c.routine == routine)
                {
                    StopCoroutine(c);
                }
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                // Matches on the routine's type name holding "<methodName>", so unlike Unity,
                // where StopCoroutine with a string stops only coroutines started with that
                // string, this also stops ones started from an IEnumerator of that method.
                if (c.owner == (object)owner && c.routine.GetType().Name.Contains("<" + methodName + ">"))
                {
                    StopCoroutine(c);
                }
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.owner == (object)owner)
                {
                    StopCoroutine(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Timer t = new Timer();
            t.owner = owner;
            t.method = method;
            t.due = Time.time + time;
            t.repeat = repeat;
            s_Timers.Add(t);
        }

        /// <summary>Runs an action after the given game time.</summary>
        public static void Delay(float time, Action action)
        {
            Timer t = new Timer();
            t.action = action;
            t.due = Time.time + time;
            t.repeat = -1f;
            s_Timers.Add(t);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Timers.Exists(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static void DestroyAtEndOfFrame(Object o)
        {
            s_PendingDestroy.Add(o);
        }

        // ---- scenes ----

        internal static void QueueLoad(string name, bool additive)
        {
            s_PendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
        }

        /// <summary>Loads Resources/Scenes/NAME.scene now; unless additive, first destroys every root
        /// object not kept with DontDestroyOnLoad.</summary>
        public static void LoadScene(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in RootObjects())
                {
                    if (!go.m_DontDestroy)
                    {
                        Object.DestroyImmediate(go);
                    }
                }
                Application.loadedLevelName = name;
                Time.timeSinceLevelLoad = 0f;
            }
            Resources.BuildScene(name);
        }

        // ---- the frame loop ----

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float dt)
        {
            // Unlike a Unity frame, a step sends no FixedUpdate and runs no physics; its order is
            // Start, Update, Invoke timers, coroutines, LateUpdate, OnPostRender, pending
            // destroys, then queued scene loads.
            Time.Advance(dt);
            foreach (MonoBehaviour mb in Running())
            {
                if (!mb.m_Started && Live(mb))
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.m_Started && Live(mb))
                {
                    Call(mb, "Update");
                }
            }
            foreach (Timer t in s_Timers.ToArray())
            {
                if (Time.time < t.due || !s_Timers.Contains(t))
                {
                    continue;
                }
                if (t.repeat > 0f)
                {
                    t.due += t.repeat;
                }
                else
                {
                    s_Timers.Remove(t);
                }
                if (t.action != null)
                {
                    t.action();
                }
                else if (Live(t.owner))
                {
                    Call(t.owner, t.method);
                }
            }
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.done || !s_Coroutines.Contains(c))
                {
                    continue;
                }
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    StopCoroutine(c);
                    continue;
                }
                if (Ready(c))
                {
                    Advance(c);
                    if (c.done)
                    {
                        s_Coroutines.Remove(c);
                    }
                }
            }
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.m_Started && Live(mb))
                {
                    Call(mb, "LateUpdate");
                }
            }
            // Each enabled camera has rendered: the scripts on it get OnPostRender.
            foreach (MonoBehaviour mb in Running())
            {
                Camera camera = mb.GetComponent<Camera>();
                if (mb.m_Started && Live(mb) && camera != null && camera.enabled)
                {
                    Call(mb, "OnPostRender");
                }
            }
            // Deferred destroys happen here, after LateUpdate and OnPostRender; Unity finishes
            // them after the Update loop but before rendering, so a script on a destroyed camera
            // object would still get OnPostRender here.
            foreach (Object o in s_PendingDestroy.ToArray())
            {
                Object.DestroyImmediate(o);
            }
            s_PendingDestroy.Clear();
            while (s_PendingLoads.Count > 0)
            {
                KeyValuePair<string, bool> load = s_PendingLoads[0];
                s_PendingLoads.RemoveAt(0);
                LoadScene(load.Key, load.Value);
            }
        }

        private static bool Live(MonoBehaviour mb)
        {
            return mb != null && mb.m_Enabled && mb.m_Awoken && mb.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_All.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && mb.m_Enabled)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        /// <summary>Runs frames for the given game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            do
            {
                Step(FrameTime);
            }
            while (Time.time < end - 0.0001f);
        }

        /// <summary>True while a coroutine, a one-shot timer, a destroy, a scene load or a script's
        /// Start waits.</summary>
        public static bool Pending
        {
            get
            {
                return s_Coroutines.Count > 0 || s_PendingDestroy.Count > 0 || s_PendingLoads.Count > 0 || s_Timers.Exists(t => t.repeat <= 0f) || Running().Exists(mb => !mb.m_Started);
            }
        }

        /// <summary>Runs frames until nothing is pending, for at most the given game time.</summary>
        public static void RunUntilIdle(float maxSeconds)
        {
            float end = Time.time + maxSeconds;
            Step(FrameTime);
            while (Pending && Time.time < end)
            {
                Step(FrameTime);
            }
        }
    }
}
