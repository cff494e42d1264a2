// Stand-in for the Unity engine's player loop (stand-in-only host API): frames, object registry, deferred
// Awake, coroutines, Invoke timers, end-of-frame destruction, and the reflection lookup of message methods.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Debug.Log / LogWarning / LogError and exceptions go here.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested;

        static readonly object s_OutLock = new object();
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Timer> s_Timers = new List<Timer>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static int s_DeferDepth;
        static List<Component> s_Built;

        sealed class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float rate;
            public bool dead;
        }

        #region Host API

        /// <summary>Runs one frame: scene loads, posted actions and native answers, Start, Update, timers and
        /// coroutines, LateUpdate, OnGUI, destroy queue.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();

            SceneManager.ProcessPending();

            int posted = s_Posted.Count;
            Action action;
            while (posted-- > 0 && s_Posted.TryDequeue(out action))
            {
                try { action(); }
                catch (Exception e) { LogException(e); }
            }
            AndroidJavaObject.DeliverAnswers();

            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_IsOn && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    object result = Messages.Call(mb, Messages.For(mb.GetType()).Start);
                    if (result is IEnumerator routine && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, routine, "Start");
                }
            }

            foreach (MonoBehaviour mb in all)
            {
                MethodInfo m = Messages.For(mb.GetType()).Update;
                if (m != null && mb.m_IsOn && mb.m_Started && !mb.m_Destroyed) Messages.Call(mb, m);
            }

            // Timers and coroutines both run after every Update, and there is no FixedUpdate or
            // physics step anywhere in this frame, unlike Unity's player loop.
            RunTimers();
            RunCoroutines();

            foreach (MonoBehaviour mb in all)
            {
                MethodInfo m = Messages.For(mb.GetType()).LateUpdate;
                if (m != null && mb.m_IsOn && mb.m_Started && !mb.m_Destroyed) Messages.Call(mb, m);
            }

            GUILayout.BeginFrame();
            foreach (MonoBehaviour mb in all)
            {
                // OnGUI is called once per frame with no separate Layout and Repaint passes,
                // whereas Unity calls it several times per frame, once for each GUI event.
                MethodInfo m = Messages.For(mb.GetType()).OnGUI;
                if (m != null && mb.m_IsOn && !mb.m_Destroyed) Messages.Call(mb, m);
            }
            GUILayout.EndFrame();

            ProcessDestroyQueue();
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        /// <summary>Destroys every object and clears scenes (builders stay registered), caches, timers, queues, GUI state.</summary>
        public static void Reset()
        {
            s_DeferDepth = 0;
            s_Deferred.Clear();
            s_Built = null;
            foreach (GameObject root in s_Roots.ToArray())
            {
                DestroyNow(root);
            }
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Timers.Clear();
            s_DestroyQueue.Clear();
            Action ignored;
            while (s_Posted.TryDequeue(out ignored)) { }
            SceneManager.ResetState();
            Resources.ResetCache();
            GUILayout.ResetState();
            Input.ResetState();
            Time.ResetState();
            PlayerPrefs.ResetCache();
            AndroidJavaObject.ResetState();
            QuitRequested = false;
        }

        /// <summary>Thread-safe: runs the action on the main thread at the start of the next frame.</summary>
        public static void Post(Action a)
        {
            if (a != null) s_Posted.Enqueue(a);
        }

        #endregion

        #region Output

        internal static void Write(string text)
        {
            lock (s_OutLock)
            {
                Out.WriteLine(text);
                Out.Flush();
            }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Write(e.ToString());
        }

        #endregion

        #region Registry

        internal static void AddRoot(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed || s_Roots.Contains(go)) return;
            s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        /// <summary>Live root objects of the loaded scenes and DontDestroyOnLoad (never prefab assets).</summary>
        internal static GameObject[] Roots() { return s_Roots.ToArray(); }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            if (s_Built != null) s_Built.Add(c);
        }

        internal static void Activate(Component c)
        {
            if (c is Behaviour b) b.Refresh();
        }

        internal static void RefreshTree(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            CollectBehaviours(go, list);
            foreach (Behaviour b in list) b.Refresh();
        }

        static void CollectBehaviours(GameObject go, List<Behaviour> list)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is Behaviour b) list.Add(b);
            }
            foreach (Transform child in go.m_Transform.m_Children) CollectBehaviours(child.m_GameObject, list);
        }

        #endregion

        #region Deferred Awake (scene builders and clones)

        internal static bool Deferring { get { return s_DeferDepth > 0; } }

        internal static void Defer(MonoBehaviour mb) { s_Deferred.Add(mb); }

        internal static void BeginDefer() { s_DeferDepth++; }

        internal static void EndDefer()
        {
            if (s_DeferDepth > 0) s_DeferDepth--;
            if (s_DeferDepth > 0) return;
            while (s_Deferred.Count > 0)
            {
                MonoBehaviour[] list = s_Deferred.ToArray();
                s_Deferred.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    if (!mb.m_Awoken) mb.Refresh();
                }
            }
        }

        /// <summary>Starts collecting every component created until EndCollect (used while a scene builder runs).</summary>
        internal static void BeginCollect() { s_Built = new List<Component>(); }

        internal static List<Component> EndCollect()
        {
            List<Component> list = s_Built ?? new List<Component>();
            s_Built = null;
            return list;
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj)
        {
            if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        static void ProcessDestroyQueue()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object[] list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is Behaviour b) b.SwitchOff();
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray()) DestroyComponentCore(c);
                }
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                RemoveRoot(go);
                foreach (GameObject g in tree) g.m_Destroyed = true;
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b) b.SwitchOff();
                DestroyComponentCore(comp);
                comp.m_GameObject.m_Components.Remove(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, tree);
        }

        static void DestroyComponentCore(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                CancelTimers(mb, null);
                if (mb.m_Awoken) Messages.Call(mb, Messages.For(mb.GetType()).OnDestroy);
            }
            c.m_Destroyed = true;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Root = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = current;
                co.m_WaitFrame = Time.frameCount;
                if (current is WaitForSeconds ws) co.m_WaitUntil = Time.s_Time + ws.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_WaitFrame) return false;
            object w = co.m_Wait;
            if (w is WaitForSeconds) return Time.s_Time >= co.m_WaitUntil;
            if (w is WWW www) return www.isDone;
            // Any other yielded value resumes on the next frame, including a Coroutine handle, an
            // AsyncOperation and WaitForEndOfFrame; Unity waits for a yielded Coroutine or
            // AsyncOperation to finish, and resumes WaitForEndOfFrame at the end of the same
            // frame.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (!Object.Alive(co.m_Owner)) { co.m_Done = true; continue; }
                if (Ready(co)) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutine(Coroutine co) { co.m_Done = true; }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner) && (match == null || match(co))) co.m_Done = true;
            }
        }

        #endregion

        #region Invoke timers

        internal static void AddTimer(MonoBehaviour owner, string name, float time, float rate)
        {
            if (rate == 0f || (rate > 0f && rate < 0.00001f))
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F");
                return;
            }
            Timer t = new Timer();
            t.owner = owner;
            t.name = name;
            t.due = Time.s_Time + time;
            t.rate = rate;
            s_Timers.Add(t);
        }

        internal static void CancelTimers(MonoBehaviour owner, string name)
        {
            foreach (Timer t in s_Timers)
            {
                if (ReferenceEquals(t.owner, owner) && (name == null || t.name == name)) t.dead = true;
            }
        }

        internal static bool HasTimer(MonoBehaviour owner, string name)
        {
            foreach (Timer t in s_Timers)
            {
                if (!t.dead && ReferenceEquals(t.owner, owner) && (name == null || t.name == name)) return true;
            }
            return false;
        }

        static void RunTimers()
        {
            foreach (Timer t in s_Timers.ToArray())
            {
                if (t.dead) continue;
                if (!Object.Alive(t.owner)) { t.dead = true; continue; }
                if (Time.s_Time < t.due) continue;
                if (t.rate > 0f) t.due += t.rate;
                else t.dead = true;
                MethodInfo m = Messages.Find(t.owner.GetType(), t.name, false, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
                else Messages.Call(t.owner, m);
            }
            s_Timers.RemoveAll(t => t.dead);
        }

        #endregion
    }

    /// <summary>Reflection lookup of message methods (any visibility, base classes too), cached per type.</summary>
    internal static class Messages
    {
        internal sealed class Set
        {
            /// <summary>
            /// With no FixedUpdate entry here, a FixedUpdate method is never called, whereas Unity
            /// calls it on every fixed time step.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        }

        static readonly Dictionary<Type, Set> s_Sets = new Dictionary<Type, Set>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static Set For(Type t)
        {
            Set s;
            if (s_Sets.TryGetValue(t, out s)) return s;
            s = new Set();
            s.Awake = Find(t, "Awake", false, null);
            s.OnEnable = Find(t, "OnEnable", false, null);
            s.Start = Find(t, "Start", false, null);
            s.Update = Find(t, "Update", false, null);
            s.LateUpdate = Find(t, "LateUpdate", false, null);
            s.OnGUI = Find(t, "OnGUI", false, null);
            s.OnDisable = Find(t, "OnDisable", false, null);
            s.OnDestroy = Find(t, "OnDestroy", false, null);
            s_Sets[t] = s;
            return s;
        }

        /// <summary>An instance method with that name: with an argument, one taking it (else one with no
        /// parameters); without, one with no parameters.</summary>
        internal static MethodInfo Find(Type t, string name, bool hasArg, object arg)
        {
            string key = t.AssemblyQualifiedName + "|" + name + "|" + (hasArg ? (arg == null ? "null" : arg.GetType().FullName) : "");
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            MethodInfo noArg = null;
            for (Type type = t; type != null && found == null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (noArg == null) noArg = m;
                        if (!hasArg) { found = m; break; }
                    }
                    else if (hasArg && ps.Length == 1 && Accepts(ps[0].ParameterType, arg))
                    {
                        found = m;
                        break;
                    }
                }
            }
            if (found == null) found = noArg;
            s_Methods[key] = found;
            return found;
        }

        static bool Accepts(Type p, object arg)
        {
            if (arg == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
            return p.IsInstanceOfType(arg);
        }

        internal static object Call(MonoBehaviour target, MethodInfo m) { return Call(target, m, null, false); }

        internal static object Call(MonoBehaviour target, MethodInfo m, object arg, bool hasArg)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(target, hasArg && m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (Exception e)
            {
                EngineLoop.LogException(e);
                return null;
            }
        }

        internal static bool Send(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null, arg);
            if (m == null) return false;
            object result = Call(target, m, arg, arg != null);
            if (result is IEnumerator routine) EngineLoop.StartCoroutine(target, routine, name);
            return true;
        }
    }
}
