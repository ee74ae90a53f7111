// Stand-in for the Unity engine API: the Engine host class (our own, not Unity) — frame loop, registration of scenes
// and prefabs, reset/shutdown, logging. Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static float FrameDeltaTime = 1f / 60f;         // one Step() advances unscaled time by this
        public static string PlayerPrefsPath;                   // null = in memory only
        public static bool IsEditor;                            // Application.isEditor
        public static bool IsPlaying = true;                    // Application.isPlaying (false: the editor in edit mode)
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool QuitRequested { get; private set; }  // set by Application.Quit()

        // Every Debug message (type, text) as it is written; for hosts and tests that watch the log.
        public static event Action<LogType, string> LogReceived;

        static bool s_QuitSent;
        // OnApplicationQuit has been sent: the program is quitting.
        internal static bool Quitting { get { return s_QuitSent; } }

        // ----- partial hooks implemented by the other parts -----
        static partial void InputNewFrame();
        static partial void ResetInput();
        static partial void PhysicsStep(float dt);
        static partial void ResetPhysics();
        static partial void MouseMessages();
        static partial void ResetRendering();
        static partial void NetworkPoll();      // Networking: handle received network messages, send sync state
        static partial void ResetNetworking();

        static Engine()
        {
            ResetState();
        }

        // Destroys everything (no messages), clears scenes and the prefab/asset caches (registrations stay),
        // puts Time back to 0, seeds Random the same way each time and reloads PlayerPrefs from PlayerPrefsPath.
        public static void Reset()
        {
            ResetState();
            ResetInput();
            ResetPhysics();
            ResetRendering();
            ResetNetworking();
        }

        static void ResetState()
        {
            ResetObjects();
            ResetScenes();
            UnityEngine.SceneManagement.SceneManager.ClearHandlers();
            ResetResources();
            Time.Reset();
            Random.InitState(0); // a reset engine repeats its runs
            QuitRequested = false;
            s_QuitSent = false;
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action build)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("scene name");
            if (build == null) throw new ArgumentNullException("build");
            if (!s_SceneBuilders.ContainsKey(name)) s_SceneOrder.Add(name);
            s_SceneBuilders[name] = build;
        }

        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            if (build == null) throw new ArgumentNullException("build");
            string p = NormalizePath(path);
            if (!s_PrefabBuilders.ContainsKey(p)) s_PrefabOrder.Add(p);
            s_PrefabBuilders[p] = build;
            s_PrefabCache.Remove(p);
        }

        public static void RegisterAssetCount(string folder, int count)
        {
            s_AssetCounts[NormalizePath(folder)] = count;
        }

        // ----- the frame -----

        public static void Step()
        {
            // 1. input, scene loads asked for last frame, mouse messages
            s_StepCount++;
            InputNewFrame();
            ProcessSceneRequests();
            // After the loads: a load that a network message asks for waits for the next frame, after this
            // frame's destroys (as in Unity).
            NetworkPoll();
            MouseMessages();

            // 2. Start
            RunStarts();

            // 3. time and fixed steps
            Time.s_UnscaledDeltaTime = FrameDeltaTime;
            Time.s_UnscaledTime += FrameDeltaTime;
            Time.s_DeltaTime = FrameDeltaTime * Time.s_TimeScale;
            Time.s_Time += Time.s_DeltaTime;
            int guard = 0;
            // Fixed steps catch up with game time within this one frame, capped at 1000 per frame,
            // while Unity limits the catch-up by clamping the frame's delta time to
            // Time.maximumDeltaTime.
            while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6f && guard++ < 1000)
            {
                Time.s_FixedTime += Time.s_FixedDeltaTime;
                Time.s_FixedUnscaledTime += Time.s_TimeScale > 0f ? Time.s_FixedDeltaTime / Time.s_TimeScale : 0f;
                Time.s_InFixedStep = true;
                try
                {
                    CallOnAll("FixedUpdate");
                    PhysicsStep(Time.s_FixedDeltaTime);
                    RunCoroutines(CoroutinePhase.Fixed);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            // 4. Update, coroutines, Invoke
            CallOnAll("Update");
            RunCoroutines(CoroutinePhase.Normal);
            RunInvokes();

            // 5. LateUpdate, end of frame, destroys
            CallOnAll("LateUpdate");
            RunCoroutines(CoroutinePhase.EndOfFrame);
            ProcessDestroys();
            Time.s_FrameCount++;
            Compact();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        public static void RunSeconds(float unscaledSeconds)
        {
            int frames = (int)Math.Ceiling(unscaledSeconds / FrameDeltaTime - 1e-4);
            RunFrames(frames);
        }

        // OnApplicationQuit messages (once), PlayerPrefs written.
        public static void Shutdown()
        {
            SendQuitMessages();
            // As Unity at quit: every object left is destroyed (OnDisable, OnDestroy) before the prefs are written.
            foreach (GameObject go in s_GameObjects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go, false);
            PlayerPrefs.Save();
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            SendQuitMessages();
        }

        static void SendQuitMessages()
        {
            if (s_QuitSent) return;
            s_QuitSent = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                    CallMessage(mb, "OnApplicationQuit");
        }

        // Sets a (private) field by name on target or its base classes, for builders.
        public static void SetField(object target, string field, object value)
        {
            if (target == null) throw new ArgumentNullException("target");
            FieldInfo f = null;
            for (System.Type t = target.GetType(); t != null && f == null; t = t.BaseType)
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f == null) throw new MissingFieldException(target.GetType().FullName, field);
            f.SetValue(f.IsStatic ? null : target, ConvertForField(value, f.FieldType));
        }

        static object ConvertForField(object value, System.Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, value);
            if (type.IsArray && value is System.Collections.IEnumerable seq)
            {
                List<object> items = new List<object>();
                foreach (object o in seq) items.Add(o);
                System.Type et = type.GetElementType();
                Array arr = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(ConvertForField(items[i], et), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is System.Collections.IEnumerable seq2)
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                System.Type et = type.GetGenericArguments()[0];
                foreach (object o in seq2) list.Add(ConvertForField(o, et));
                return list;
            }
            if (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }

        // ----- [RuntimeInitializeOnLoadMethod] -----

        static readonly HashSet<MethodInfo> s_InitializersRun = new HashSet<MethodInfo>();

        public static void RunInitializers()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
                foreach (AssemblyName an in entry.GetReferencedAssemblies())
                {
                    try { Assembly.Load(an); } catch { }
                }
            List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> found = new List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                string n = a.GetName().Name ?? "";
                if (n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("xunit") || n == "netstandard" || n == "mscorlib") continue;
                System.Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (System.Type t in types)
                {
                    if (t == null) continue;
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        RuntimeInitializeOnLoadMethodAttribute attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr != null && m.GetParameters().Length == 0 && !m.ContainsGenericParameters)
                            found.Add(new KeyValuePair<MethodInfo, RuntimeInitializeLoadType>(m, attr.loadType));
                    }
                }
            }
            // Only BeforeSceneLoad and AfterSceneLoad run here, so a method marked with another
            // load type, such as SubsystemRegistration or AfterAssembliesLoaded, never runs,
            // though Unity calls those too. The AfterSceneLoad methods also run straight after the
            // BeforeSceneLoad ones in this same call, not after a first scene has loaded as in
            // Unity.
            foreach (RuntimeInitializeLoadType phase in new[] { RuntimeInitializeLoadType.BeforeSceneLoad, RuntimeInitializeLoadType.AfterSceneLoad })
                foreach (KeyValuePair<MethodInfo, RuntimeInitializeLoadType> kv in found)
                {
                    if (kv.Value != phase || !s_InitializersRun.Add(kv.Key)) continue;
                    try { kv.Key.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        // ----- logging -----

        internal static void WriteLog(LogType type, string message, Object context)
        {
            // The context object is never used, while Unity's console uses it to link the message
            // to that object.
            Action<LogType, string> h = LogReceived;
            if (h != null) h(type, message);
            switch (type)
            {
                case LogType.Log:
                    Console.Out.WriteLine(message);
                    break;
                case LogType.Warning:
                    Console.Error.WriteLine("Warning: " + message);
                    break;
                case LogType.Exception:
                    Console.Error.WriteLine("Exception: " + message);
                    break;
                default:
                    Console.Error.WriteLine("Error: " + message);
                    break;
            }
        }
    }
}
