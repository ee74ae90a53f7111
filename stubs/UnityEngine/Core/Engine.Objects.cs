// Stand-in for the Unity engine API: the Engine's object model — registry, waking, activation, messages, destroying,
// finding (our own host class, not Unity). Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        // Live scene objects (not prefab assets) in creation order.
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
        // Depth of prefab builders running: objects made meanwhile are assets.
        static int s_PrefabBuildDepth;
        // Bumped whenever the set of findable objects may have changed.
        static int s_Version;
        static readonly Dictionary<System.Type, KeyValuePair<int, Object[]>> s_FindCache = new Dictionary<System.Type, KeyValuePair<int, Object[]>>();

        static void ResetObjects()
        {
            foreach (GameObject go in s_GameObjects) MarkDestroyed(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroys.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_FindCache.Clear();
            s_PrefabBuildDepth = 0;
            s_Version++;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
                if (!s_GameObjects[i].m_Destroyed) yield return s_GameObjects[i];
        }

        static void Compact()
        {
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(i => i.cancelled);
        }

        // ----- creation -----

        internal static void RegisterGameObject(GameObject go, System.Type[] components)
        {
            Transform t = (Transform)CreateBlank(typeof(Transform));
            AttachTransform(go, t);
            Register(go);
            if (components != null)
                foreach (System.Type type in components)
                    if (type != null) AddComponent(go, type, true);
        }

        static void AttachTransform(GameObject go, Transform t)
        {
            t.m_GameObject = go;
            go.m_Transform = t;
            go.m_Components.Insert(0, t);
        }

        // Puts a new GameObject into the asset set or the scene being built / the active scene.
        static void Register(GameObject go)
        {
            if (s_PrefabBuildDepth > 0)
            {
                go.m_IsAsset = true;
                return;
            }
            s_GameObjects.Add(go);
            if (s_BuildingScene != null)
            {
                go.m_Scene = s_BuildingScene;
                go.m_WakePending = true;
                s_BuildCreated.Add(go);
            }
            else
                go.m_Scene = s_ActiveScene;
            s_Version++;
        }

        internal static Object CreateBlank(System.Type type)
        {
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                Object o = (Object)RuntimeHelpers.GetUninitializedObject(type);
                typeof(Object).GetConstructor(System.Type.EmptyTypes).Invoke(o, null);
                return o;
            }
        }

        static bool CanWake(GameObject go)
        {
            return !go.m_IsAsset && !go.m_WakePending && !go.m_Destroyed && go.activeInHierarchy;
        }

        internal static Component AddComponent(GameObject go, System.Type type, bool wake)
        {
            // A destroyed GameObject makes this stub throw NullReferenceException, while Unity
            // throws MissingReferenceException for a destroyed object.
            if (go == null || go.m_Destroyed) throw new NullReferenceException("AddComponent on a destroyed GameObject");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                ReplaceTransform(go, type);
                return go.m_Transform;
            }
            if (HasDisallowMultiple(type) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (System.Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (need != null && go.GetComponent(need) == null && !need.IsAbstract)
                        AddComponent(go, need, wake);
            Component c = (Component)CreateBlank(type);
            // What a scene or prefab holds comes through the serializer; a component added while the game runs gets only
            // its constructor and field initialisers (its unset lists and arrays stay null), as in Unity.
            if (go.m_IsAsset || go.m_WakePending)
                FillSerializedNulls(c, type, null, 0);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
            s_Version++;
            if (wake && CanWake(go)) WakeComponent(c);
            return c;
        }

        static bool HasDisallowMultiple(System.Type type)
        {
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.IsDefined(typeof(DisallowMultipleComponent), false)) return true;
            return false;
        }

        // AddComponent<RectTransform>() on a plain Transform: the new transform takes the old one's place.
        static void ReplaceTransform(GameObject go, System.Type type)
        {
            Transform old = go.m_Transform;
            Transform t = (Transform)CreateBlank(type);
            t.m_GameObject = go;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = t;
            }
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform child in t.m_Children) child.m_Parent = t;
            t.m_Awoken = old.m_Awoken;
            t.m_EnableCalled = old.m_EnableCalled;
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
            old.m_Destroyed = true;
            s_Version++;
        }

        // ----- waking and activation -----

        static void WakeComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                try { c.Internal_Awake(); } catch (Exception e) { Debug.LogException(e); }
                if (c is MonoBehaviour) CallMessage(c, "Awake");
            }
            if (c.m_Destroyed || !go.activeInHierarchy) return;
            if (c is Behaviour b && !b.enabled) return;
            if (!c.m_EnableCalled) EnableComponent(c);
        }

        static void EnableComponent(Component c)
        {
            c.m_EnableCalled = true;
            try { c.Internal_OnEnable(); } catch (Exception e) { Debug.LogException(e); }
            if (c is MonoBehaviour) CallMessage(c, "OnEnable");
        }

        static void DisableComponent(Component c)
        {
            c.m_EnableCalled = false;
            try { c.Internal_OnDisable(); } catch (Exception e) { Debug.LogException(e); }
            if (c is MonoBehaviour) CallMessage(c, "OnDisable");
        }

        internal static void WakeObject(GameObject go)
        {
            Component[] comps = go.m_Components.ToArray();
            foreach (Component c in comps)
            {
                if (c.m_Destroyed || !CanWake(go)) continue;
                WakeComponent(c);
            }
        }

        static void DeactivateObject(GameObject go)
        {
            Component[] comps = go.m_Components.ToArray();
            foreach (Component c in comps)
            {
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                if (!c.m_Destroyed && c.m_EnableCalled) DisableComponent(c);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            s_Version++;
            ActiveMaybeChanged(go, was);
        }

        // After go's activeSelf or parent changed: wakes or disables the part of its tree whose state followed.
        internal static void ActiveMaybeChanged(GameObject go, bool wasActive)
        {
            s_Version++;
            if (go.m_IsAsset || go.m_WakePending) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            ApplyActivation(go, now);
        }

        static void ApplyActivation(GameObject go, bool active)
        {
            if (go.m_Destroyed) return;
            if (active)
            {
                if (!go.activeInHierarchy) return;
                WakeObject(go);
            }
            else
                DeactivateObject(go);
            Transform[] children = go.m_Transform.m_Children.ToArray();
            foreach (Transform child in children)
                if (child.m_GameObject.m_ActiveSelf) ApplyActivation(child.m_GameObject, active);
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (b.m_Destroyed || go == null || go.m_IsAsset || go.m_WakePending || !b.m_Awoken) return;
            if (b.enabled)
            {
                if (go.activeInHierarchy && !b.m_EnableCalled) EnableComponent(b);
            }
            else if (b.m_EnableCalled)
                DisableComponent(b);
        }

        // ----- frame calls -----

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                MonoBehaviour[] all = s_Behaviours.ToArray();
                foreach (MonoBehaviour mb in all)
                {
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_EnableCalled || !mb.enabled || !mb.m_GameObject.activeInHierarchy || DestroyQueued(mb)) continue;
                    mb.m_Started = true;
                    any = true;
                    MethodInfo m = Message0(mb.GetType(), "Start");
                    if (m == null) continue;
                    object r = Invoke(m, mb, null);
                    if (r is System.Collections.IEnumerator routine && !mb.m_Destroyed)
                        mb.StartCoroutine(routine);
                }
                if (!any) break;
            }
        }

        // Destroy (no delay) was called on the behaviour, its object or a parent: Unity never starts it.
        static bool DestroyQueued(MonoBehaviour mb)
        {
            if (mb.m_DestroyQueued) return true;
            for (Transform t = mb.m_GameObject.m_Transform; t != null; t = t.m_Parent)
                if (t.m_GameObject.m_DestroyQueued) return true;
            return false;
        }

        static void CallOnAll(string message)
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.enabled || !mb.m_GameObject.activeInHierarchy) continue;
                MethodInfo m = Message0(mb.GetType(), message);
                if (m != null) Invoke(m, mb, null);
            }
        }

        // ----- messages by name -----

        static readonly Dictionary<System.Type, Dictionary<string, MethodInfo[]>> s_Messages = new Dictionary<System.Type, Dictionary<string, MethodInfo[]>>();
        static readonly object[] s_NoArgs = new object[0];

        static bool IsEngineBase(System.Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
        }

        // Candidates (0 or 1 parameter) named name on the most derived class below MonoBehaviour that declares one.
        static MethodInfo[] Candidates(System.Type type, string name)
        {
            Dictionary<string, MethodInfo[]> table;
            if (!s_Messages.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo[]>();
                s_Messages[type] = table;
            }
            MethodInfo[] found;
            if (table.TryGetValue(name, out found)) return found;
            found = new MethodInfo[0];
            for (System.Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                List<MethodInfo> list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1) list.Add(m);
                if (list.Count > 0) { found = list.ToArray(); break; }
            }
            table[name] = found;
            return found;
        }

        // The method to call for a message with argCount arguments (0 or 1); falls back to the other form.
        internal static MethodInfo FindMessage(System.Type type, string name, int argCount, bool wantsRoutine)
        {
            MethodInfo[] cands = Candidates(type, name);
            MethodInfo fallback = null;
            foreach (MethodInfo m in cands)
            {
                if (wantsRoutine && !typeof(System.Collections.IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                if (m.GetParameters().Length == argCount) return m;
                if (fallback == null) fallback = m;
            }
            return fallback;
        }

        static MethodInfo FindMessageFor(System.Type type, string name, object arg)
        {
            MethodInfo[] cands = Candidates(type, name);
            if (cands.Length == 0) return null;
            if (arg != null)
            {
                foreach (MethodInfo m in cands)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return m;
                }
                foreach (MethodInfo m in cands)
                    if (m.GetParameters().Length == 0) return m;
                return null;
            }
            foreach (MethodInfo m in cands)
                if (m.GetParameters().Length == 0) return m;
            foreach (MethodInfo m in cands)
            {
                System.Type pt = m.GetParameters()[0].ParameterType;
                if (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) return m;
            }
            return cands[0];
        }

        static readonly Dictionary<System.Type, Dictionary<string, MethodInfo>> s_Message0 = new Dictionary<System.Type, Dictionary<string, MethodInfo>>();

        // The parameterless method answering a frame/lifecycle message, or null (cached: called every frame).
        static MethodInfo Message0(System.Type type, string name)
        {
            // In the editor's edit mode only [ExecuteInEditMode] scripts get their messages.
            if (!IsPlaying && !type.IsDefined(typeof(ExecuteInEditMode), true)) return null;
            Dictionary<string, MethodInfo> table;
            if (!s_Message0.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo>();
                s_Message0[type] = table;
            }
            MethodInfo m;
            if (!table.TryGetValue(name, out m))
            {
                m = null;
                foreach (MethodInfo c in Candidates(type, name))
                    if (c.GetParameters().Length == 0) { m = c; break; }
                table[name] = m;
            }
            return m;
        }

        internal static object[] MessageArgs(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return s_NoArgs;
            System.Type pt = ps[0].ParameterType;
            if (value == null && pt.IsValueType && Nullable.GetUnderlyingType(pt) == null) value = Activator.CreateInstance(pt);
            return new object[] { value };
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args ?? s_NoArgs, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
                return null;
            }
        }

        // Calls a parameterless message (Awake, OnEnable, ...) if the object's class has one.
        internal static void CallMessage(Object target, string name)
        {
            MethodInfo m = Message0(target.GetType(), name);
            if (m != null) Invoke(m, target, null);
        }

        // SendMessage on one object: every MonoBehaviour, enabled or not. True if any received it.
        internal static bool SendMessageTo(GameObject go, string name, object arg)
        {
            if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
            bool received = false;
            Component[] comps = go.m_Components.ToArray();
            foreach (Component c in comps)
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = FindMessageFor(c.GetType(), name, arg);
                if (m == null) continue;
                received = true;
                Invoke(m, c, MessageArgs(m, arg));
            }
            return received;
        }

        // ----- destroying -----

        internal static void QueueDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (t <= 0f) obj.m_DestroyQueued = true;
            s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 16 && s_PendingDestroys.Count > 0; round++)
            {
                float now = Time.s_Time;
                List<Object> due = new List<Object>();
                s_PendingDestroys.RemoveAll(kv =>
                {
                    if (kv.Value > now) return false;
                    due.Add(kv.Key);
                    return true;
                });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o, false);
            }
        }

        internal static void DestroyNow(Object obj, bool allowDestroyingAssets)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (obj.m_IsAsset && !allowDestroyingAssets)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t)
            {
                if (t.m_GameObject == null) t.m_Destroyed = true;
                else Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c) DestroyComponent(c);
            else
            {
                if (obj is ScriptableObject)
                {
                    CallMessage(obj, "OnDisable");
                    CallMessage(obj, "OnDestroy");
                }
                obj.m_Destroyed = true;
            }
            s_Version++;
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, into);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                    if (!c.m_Destroyed && c.m_EnableCalled) DisableComponent(c);
                }
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && c.m_Awoken) CallDestroy(c);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        StopAllCoroutines(mb);
                        CancelInvoke(mb, null);
                    }
                }
                g.m_Destroyed = true;
            }
            Transform p = go.m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(go.m_Transform);
        }

        static void CallDestroy(Component c)
        {
            try { c.Internal_OnDestroy(); } catch (Exception e) { Debug.LogException(e); }
            if (c is MonoBehaviour) CallMessage(c, "OnDestroy");
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            if (c.m_EnableCalled) DisableComponent(c);
            if (c.m_Awoken) CallDestroy(c);
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb2)
            {
                StopAllCoroutines(mb2);
                CancelInvoke(mb2, null);
            }
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.m_GameObject;
            if (go == null || go.m_Destroyed || go.m_IsAsset) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = s_DontDestroyScene;
        }

        // ----- finding -----

        internal static Object[] FindObjects(System.Type type, bool firstOnly)
        {
            KeyValuePair<int, Object[]> cached;
            // When nothing has bumped s_Version, repeated calls for a type return the same cached
            // array instance, so a caller that changes its elements also changes later results.
            // Unity allocates a new array on every call.
            if (s_FindCache.TryGetValue(type, out cached) && cached.Key == s_Version) return cached.Value;
            List<Object> list = new List<Object>();
            bool wantGo = type.IsAssignableFrom(typeof(GameObject));
            bool wantComponents = typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component)) || type.IsInterface;
            foreach (GameObject go in s_GameObjects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (wantGo) list.Add(go);
                if (wantComponents)
                    foreach (Component c in go.m_Components)
                        if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            Object[] result = list.ToArray();
            s_FindCache[type] = new KeyValuePair<int, Object[]>(s_Version, result);
            return result;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? "" : path.Substring(slash + 1);
                foreach (GameObject go in s_GameObjects)
                {
                    if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.name != first) continue;
                    Transform t = rest.Length == 0 ? go.m_Transform : go.m_Transform.Find(rest);
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (GameObject go in s_GameObjects)
                if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
