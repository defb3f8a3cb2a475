// Stand-in for Unity's player loop: scenes, frames, life-cycle messages, coroutines, invokes and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Every frame lasts exactly 1/30 second of unscaled time in this stub, while Unity
        /// measures each frame's real duration, so there deltaTime varies from frame to frame.
        /// </summary>
        internal const double FrameTime = 1.0 / 30;
        internal const double Eps = 1e-5;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Coroutine> s_EndOfFrame = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double due)> s_Invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object target, double due)> s_Destroys = new List<(Object, double)>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MethodInfo> s_RuntimeInit;
        static bool s_RuntimeInitDone;
        static bool s_InFrame;
        internal static bool s_Loading;
        internal static string s_PendingScene;
        internal static string s_ActiveScene = "";
        internal static double s_Time, s_Unscaled;
        internal static int s_NextId;

        public static bool Quitting { get; set; }

        public static void Reset()
        {
            // as when the player closes: objects get OnDisable/OnDestroy, so they leave the static events
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !IsAsset(go))
                    DestroyNow(go);
            }
            foreach (GameObject go in s_Objects)
            {
                if (!IsAsset(go))
                {
                    go.m_Destroyed = true;
                    foreach (Component c in go.m_Components)
                        c.m_Destroyed = true;
                }
            }
            Purge();
            s_Coroutines.Clear();
            s_EndOfFrame.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingScene = null;
            s_ActiveScene = "";
            s_Loading = false;
            s_RuntimeInitDone = false;
            Quitting = false;
            s_Time = 0;
            s_Unscaled = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Time.deltaTime = (float)FrameTime;
            Time.unscaledDeltaTime = (float)FrameTime;
            PlayerPrefs.ResetCache();
            Input.ResetStandIn();
            Physics2D.ResetStandIn();
            UnityEngine.Purchasing.CodelessIAPStoreListener.ResetStandIn();
            GooglePlayGames.PlayGamesPlatform.ResetStandIn();
            AppodealAds.Unity.Api.Appodeal.ResetStandIn();
            // Each reset gives the same random sequence, while Unity seeds its generator with an
            // arbitrary value at startup.
            Random.InitState(0);
        }

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        /// <summary>
        /// Scenes here are built by the Action given to RegisterScene, synchronously, rather than
        /// read from scene files.
        /// </summary>
        public static void LoadSceneNow(string name)
        {
            if (!s_Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy && !IsAsset(go))
                    DestroyNow(go);
            }
            s_ActiveScene = name;
            bool first = !s_RuntimeInitDone;
            s_RuntimeInitDone = true;
            if (first)
                RunRuntimeInit(RuntimeInitializeLoadType.BeforeSceneLoad);
            s_Loading = true;
            try
            {
                build();
            }
            finally
            {
                s_Loading = false;
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                mb.Refresh();
            if (first)
                RunRuntimeInit(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        public static void Frame()
        {
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(scene);
            }
            s_InFrame = true;
            Input.BeginFrame();
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Live && !mb.m_Started)
                {
                    mb.m_Started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                        mb.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Live && mb.m_Started)
                    Call(mb, "Update");
            }
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Running && IsReady(c))
                    Step(c);
            }
            foreach (var inv in s_Invokes.ToArray())
            {
                if (s_Time >= inv.due - Eps && s_Invokes.Remove(inv) && !inv.owner.m_Destroyed)
                    Call(inv.owner, inv.method);
            }
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Live && mb.m_Started)
                    Call(mb, "LateUpdate");
            }
            // 2D physics advances once per frame, after LateUpdate, while Unity steps physics on
            // its fixed timestep before Update.
            Physics2D.Step();
            Coroutine[] endOfFrame = s_EndOfFrame.ToArray();
            s_EndOfFrame.Clear();
            foreach (Coroutine c in endOfFrame)
            {
                if (c.m_Running)
                    Step(c);
            }
            foreach (var d in s_Destroys.ToArray())
            {
                if (s_Time >= d.due - Eps && s_Destroys.Remove(d))
                    DestroyNow(d.target);
            }
            Input.EndFrame();
            s_InFrame = false;
            Time.frameCount++;
            Time.unscaledDeltaTime = (float)FrameTime;
            Time.deltaTime = (float)(FrameTime * Time.timeScale);
            s_Unscaled += FrameTime;
            s_Time += FrameTime * Time.timeScale;
            Purge();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - Eps);
            for (int i = 0; i < frames && !Quitting; i++)
                Frame();
        }

        /// <summary>
        /// Stays silent when no behaviour has the method, while Unity's SendMessage by default logs
        /// an error when a message has no receiver.
        /// </summary>
        public static void SendMessage(GameObject go, string method, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.enabled && !mb.m_Destroyed)
                    Call(mb, method, arg);
            }
        }

        public static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Live)
                    Call(mb, method);
            }
        }

        // Calls a message method declared anywhere in the target's own classes; logs and swallows its exception.
        internal static object Call(object target, string method, object arg = null)
        {
            Type type = target.GetType();
            if (!s_Methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(AnyInstance).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                s_Methods[(type, method)] = m;
            }
            if (m == null)
                return null;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static int SortKey(Type type)
        {
            return type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
        }

        internal static void Register(MonoBehaviour mb)
        {
            int i = s_Behaviours.Count;
            while (i > 0 && s_Behaviours[i - 1].m_Order > mb.m_Order)
                i--;
            s_Behaviours.Insert(i, mb);
        }

        // Brings every MonoBehaviour under go up to date with its active/enabled state (Awake, OnEnable, OnDisable).
        internal static void Refresh(GameObject go)
        {
            if (s_Loading)
                return;
            foreach (MonoBehaviour mb in Behaviours(go))
                mb.Refresh();
        }

        static List<MonoBehaviour> Behaviours(GameObject root)
        {
            var list = new List<MonoBehaviour>();
            var stack = new Stack<Transform>();
            stack.Push(root.transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                list.AddRange(t.gameObject.m_Components.OfType<MonoBehaviour>());
                foreach (Transform child in t.m_Children)
                    stack.Push(child);
            }
            list.Sort((a, b) => a.m_Order != b.m_Order ? a.m_Order.CompareTo(b.m_Order) : a.m_Id.CompareTo(b.m_Id));
            return list;
        }

        static bool IsAsset(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            foreach (Object asset in s_Resources.Values)
            {
                if (ReferenceEquals(asset, root) || (asset is Component c && ReferenceEquals(c.gameObject, root)))
                    return true;
            }
            return false;
        }

        static void Purge()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void Destroy(Object obj, float delay)
        {
            s_Destroys.Add((obj, delay > 0 ? s_Time + delay : double.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                List<MonoBehaviour> list = Behaviours(go);
                foreach (MonoBehaviour mb in list)
                    mb.Disable();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.m_Awoken)
                        Call(mb, "OnDestroy");
                }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                var stack = new Stack<Transform>();
                stack.Push(go.transform);
                while (stack.Count > 0)
                {
                    Transform t = stack.Pop();
                    t.gameObject.m_Destroyed = true;
                    foreach (Component c in t.gameObject.m_Components)
                        c.m_Destroyed = true;
                    foreach (Transform child in t.m_Children)
                        stack.Push(child);
                }
                foreach (MonoBehaviour mb in list)
                    Forget(mb);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform is ignored without a message in this stub, while Unity
                // refuses it too but logs an error.
                if (comp is Transform)
                    return;
                if (comp is MonoBehaviour mb)
                {
                    mb.Disable();
                    if (mb.m_Awoken)
                        Call(mb, "OnDestroy");
                    Forget(mb);
                }
                comp.gameObject.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            s_Invokes.RemoveAll(i => i.owner == (object)mb);
        }

        static void RunRuntimeInit(RuntimeInitializeLoadType when)
        {
            if (s_RuntimeInit == null)
            {
                s_RuntimeInit = new List<MethodInfo>();
                foreach (Assembly a in ProgramAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in types)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                                s_RuntimeInit.Add(m);
                        }
                    }
                }
            }
            foreach (MethodInfo m in s_RuntimeInit)
            {
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType != when)
                    continue;
                try
                {
                    m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Loaded assemblies that reference this one, and the ones they reference in turn (the host pulls in the game's).
        static List<Assembly> ProgramAssemblies()
        {
            string stubs = typeof(Engine).Assembly.GetName().Name;
            var found = new List<Assembly>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            var seen = new HashSet<string>();
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                if (!seen.Add(a.FullName) || !a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                    continue;
                found.Add(a);
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Running = true };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Owner == (object)owner)
                    c.m_Running = false;
            }
            s_Coroutines.RemoveAll(c => !c.m_Running);
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.m_Routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.m_Running = false;
                s_Coroutines.Remove(c);
                return;
            }
            if (!c.m_Running)
                return;
            object current = c.m_Routine.Current;
            c.m_YieldFrame = s_InFrame ? Time.frameCount : Time.frameCount - 1;
            if (current is IEnumerator nested)
                current = StartCoroutine(c.m_Owner, nested);
            c.m_Current = current;
            if (current is WaitForSeconds wait)
                c.m_Until = s_Time + wait.m_Seconds;
            else if (current is WaitForEndOfFrame)
                s_EndOfFrame.Add(c);
            else if (current is Coroutine child)
                child.m_Waiter = c;
        }

        static void Finish(Coroutine c)
        {
            c.m_Running = false;
            c.m_Finished = true;
            s_Coroutines.Remove(c);
            Coroutine waiter = c.m_Waiter;
            if (s_InFrame && waiter != null && waiter.m_Running && waiter.m_Current == c && Time.frameCount > waiter.m_YieldFrame)
                Step(waiter);
        }

        static bool IsReady(Coroutine c)
        {
            if (Time.frameCount <= c.m_YieldFrame)
                return false;
            switch (c.m_Current)
            {
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return s_Time >= c.m_Until - Eps;
                case CustomYieldInstruction y:
                    return !y.keepWaiting;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine child:
                    return child.m_Finished;
                default:
                    return true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add((owner, method, s_Time + time));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => i.owner == (object)owner && i.method == method);
        }
    }
}
