// Stand-in for the Unity engine API: the Engine's Instantiate copier (our own host class, not Unity).
// Built-in (UnityEngine assembly) classes: every instance field not [NonSerialized] is copied. Project classes: only
// Unity-serialized fields (public or [SerializeField], not static/const/readonly/[NonSerialized], of a serializable type:
// no .NET library type other than arrays and List<T>, so no Dictionary).
// Object references inside the copied tree point at the copies; references outside it are kept. Plain .NET code, not Unity.
#pragma warning disable SYSLIB0050 // FieldAttributes.NotSerialized is how [NonSerialized] shows
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        sealed class RefComparer : IEqualityComparer<object>
        {
            public static readonly RefComparer Instance = new RefComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        sealed class CopyContext
        {
            public readonly Dictionary<object, object> map = new Dictionary<object, object>(RefComparer.Instance);
            // Built-in class instances already copied (keeps sharing and cycles).
            public readonly Dictionary<object, object> builtIn = new Dictionary<object, object>(RefComparer.Instance);
        }

        internal static Object InstantiateObject(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp) srcGo = comp.m_GameObject;
            CopyContext ctx = new CopyContext();
            if (srcGo == null)
            {
                Object copy = CreateBlank(original.GetType());
                CopyFields(original, copy, ctx);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    CallMessage(copy, "Awake");
                    CallMessage(copy, "OnEnable");
                }
                return copy;
            }
            if ((object)parent != null && parent.m_Destroyed) parent = null;

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, ctx, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> kv in pairs)
                CopyFields(kv.Key, kv.Value, ctx);

            // placement
            Transform st = srcGo.m_Transform;
            Transform rt = root.m_Transform;
            Vector3 worldPos = st.position;
            Quaternion worldRot = st.rotation;
            Vector3 worldScale = st.lossyScale;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            else
                root.m_Scene = root.m_IsAsset ? null : (s_BuildingScene ?? s_ActiveScene);
            if (hasPose)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            else if (parent == null || worldPositionStays)
            {
                rt.position = worldPos;
                rt.rotation = worldRot;
                if (parent == null) rt.m_LocalScale = worldScale;
                else
                {
                    Vector3 ps = parent.lossyScale;
                    rt.m_LocalScale = new Vector3(ps.x == 0f ? 0f : worldScale.x / ps.x, ps.y == 0f ? 0f : worldScale.y / ps.y, ps.z == 0f ? 0f : worldScale.z / ps.z);
                }
            }
            s_Version++;

            // wake the copy
            if (!root.m_IsAsset && !root.m_WakePending)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(root, tree);
                foreach (GameObject g in tree)
                    if (!g.m_Destroyed && g.activeInHierarchy) WakeObject(g);
            }

            if (original is Component)
            {
                object c;
                return ctx.map.TryGetValue(original, out c) ? (Object)c : null;
            }
            return root;
        }

        // Creates the copy's GameObjects and (blank) components, parented like the source.
        static GameObject CloneTree(GameObject src, CopyContext ctx, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(true);
            go.name = src.name;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Layer = src.m_Layer;
            go.m_Tag = src.m_Tag;
            go.m_IsStatic = src.m_IsStatic;
            ctx.map[src] = go;
            foreach (Component sc in src.m_Components)
            {
                if (sc.m_Destroyed) continue;
                Component cc = (Component)CreateBlank(sc.GetType());
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                if (sc is Transform)
                    go.m_Transform = (Transform)cc;
                ctx.map[sc] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(sc, cc));
            }
            Register(go);
            foreach (Component cc in go.m_Components)
                if (cc is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cg = CloneTree(child.m_GameObject, ctx, pairs);
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        // ----- field copying -----

        static readonly Dictionary<System.Type, FieldInfo[]> s_LevelFields = new Dictionary<System.Type, FieldInfo[]>();

        // The fields of one class level that Instantiate copies.
        static FieldInfo[] CopiedFields(System.Type level)
        {
            FieldInfo[] result;
            if (s_LevelFields.TryGetValue(level, out result)) return result;
            bool builtIn = level.Assembly == s_EngineAssembly;
            List<FieldInfo> list = new List<FieldInfo>();
            foreach (FieldInfo f in level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                if (builtIn)
                {
                    if (!f.IsInitOnly || !IsPlainValue(f.FieldType)) list.Add(f);
                    continue;
                }
                if (f.IsInitOnly || f.IsLiteral) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (!IsSerializableType(f.FieldType, 0)) continue;
                list.Add(f);
            }
            result = list.ToArray();
            s_LevelFields[level] = result;
            return result;
        }

        static bool IsPlainValue(System.Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string);
        }

        static bool IsListType(System.Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Unity's serialization rules for project fields.
        static bool IsSerializableType(System.Type t, int depth)
        {
            if (depth > 1) return false;
            if (IsPlainValue(t) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsListType(t.GetElementType()) && IsSerializableType(t.GetElementType(), depth + 1);
            if (IsListType(t))
            {
                System.Type e = t.GetGenericArguments()[0];
                return !e.IsArray && !IsListType(e) && IsSerializableType(e, depth + 1);
            }
            if (t.IsPointer || t.IsByRef || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsGenericParameter) return false;
            if (t.Assembly == s_EngineAssembly) return true;
            if (t.IsAbstract || IsLibraryType(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // .NET's own types (Dictionary, HashSet, StringBuilder... carry [Serializable]): Unity serializes none of them
        // beyond the plain values, arrays and List<T>.
        static bool IsLibraryType(System.Type t)
        {
            string name = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || name == "mscorlib" || name == "netstandard" || name.StartsWith("System.");
        }

        static void CopyFields(object src, object dst, CopyContext ctx)
        {
            for (System.Type level = src.GetType(); level != null && level != typeof(Object) && level != typeof(object); level = level.BaseType)
            {
                bool builtIn = level.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in CopiedFields(level))
                {
                    object v = f.GetValue(src);
                    object c = builtIn ? CloneBuiltIn(v, ctx) : CloneSerialized(v, f.FieldType, ctx, 0);
                    f.SetValue(dst, c);
                }
            }
        }

        // Unity's serializer never leaves a serialized string, array, list or serializable class null in what it made
        // (a component added, or an object of a scene or prefab).
        static void FillSerializedNulls(object target, System.Type type, CopyContext ctx, int depth)
        {
            for (System.Type level = type; level != null && level.Assembly != s_EngineAssembly && level != typeof(object) && level != typeof(ValueType); level = level.BaseType)
                foreach (FieldInfo f in CopiedFields(level))
                    if (f.GetValue(target) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, CloneSerialized(null, f.FieldType, ctx ?? new CopyContext(), depth));
        }

        static object Remap(Object o, CopyContext ctx)
        {
            object c;
            return ctx.map.TryGetValue(o, out c) ? c : o;
        }

        // Project (serialized) value copy: Unity gives null serializable classes, arrays and lists a fresh empty value.
        static object CloneSerialized(object v, System.Type declared, CopyContext ctx, int depth)
        {
            if (typeof(Object).IsAssignableFrom(declared)) return (object)v == null ? null : Remap((Object)v, ctx);
            if (declared == typeof(string)) return v ?? "";
            if (declared.IsPrimitive || declared.IsEnum) return v;
            // Past depth 7 this returns the original value, so the clone shares that object with
            // its source. Unity's serializer stops at its own depth limit of 10 and never shares
            // such a value between an original and its clone.
            if (depth > 7) return v;
            if (declared.IsArray)
            {
                System.Type et = declared.GetElementType();
                Array sa = v as Array;
                Array da = Array.CreateInstance(et, sa == null ? 0 : sa.Length);
                if (sa != null)
                    for (int i = 0; i < sa.Length; i++) da.SetValue(CloneSerialized(sa.GetValue(i), et, ctx, depth + 1), i);
                return da;
            }
            if (IsListType(declared))
            {
                System.Type et = declared.GetGenericArguments()[0];
                IList dl = (IList)Activator.CreateInstance(declared);
                if (v is IList sl)
                    foreach (object item in sl) dl.Add(CloneSerialized(item, et, ctx, depth + 1));
                return dl;
            }
            if (declared.Assembly == s_EngineAssembly)
                return v == null && declared.IsClass && !declared.IsAbstract && declared.IsDefined(typeof(SerializableAttribute), false)
                    ? Activator.CreateInstance(declared, true) : CloneBuiltIn(v, ctx);
            // [Serializable] project class or struct
            System.Type actual = declared;
            object dst;
            if (declared.IsValueType)
                dst = v != null ? RuntimeHelpers.GetUninitializedObject(declared) : Activator.CreateInstance(declared);
            else
            {
                try { dst = Activator.CreateInstance(actual, true); }
                catch (MissingMethodException) { dst = RuntimeHelpers.GetUninitializedObject(actual); }
            }
            if (v == null) { FillSerializedNulls(dst, actual, ctx, depth + 1); return dst; }
            for (System.Type level = actual; level != null && level != typeof(object) && level != typeof(ValueType); level = level.BaseType)
            {
                bool builtIn = level.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in CopiedFields(level))
                {
                    object fv = f.GetValue(v);
                    f.SetValue(dst, builtIn ? CloneBuiltIn(fv, ctx) : CloneSerialized(fv, f.FieldType, ctx, depth + 1));
                }
            }
            return dst;
        }

        static readonly Dictionary<System.Type, bool> s_NeedsDeep = new Dictionary<System.Type, bool>();

        // Whether a struct holds anything beyond plain values (then its fields are copied one by one).
        static bool NeedsDeep(System.Type t)
        {
            bool r;
            if (s_NeedsDeep.TryGetValue(t, out r)) return r;
            s_NeedsDeep[t] = false;
            r = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                System.Type ft = f.FieldType;
                if (IsPlainValue(ft)) continue;
                if (ft.IsValueType && !NeedsDeep(ft)) continue;
                r = true;
                break;
            }
            s_NeedsDeep[t] = r;
            return r;
        }

        // Built-in value copy: Objects remapped, collections and built-in/[Serializable] class instances copied,
        // anything else (delegates, other classes) shared.
        static object CloneBuiltIn(object v, CopyContext ctx)
        {
            if (v == null) return null;
            System.Type t = v.GetType();
            if (IsPlainValue(t)) return v;
            if (v is Object o) return Remap(o, ctx);
            if (t.IsValueType)
            {
                if (!NeedsDeep(t)) return v;
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, (f.Attributes & FieldAttributes.NotSerialized) != 0 ? f.GetValue(v) : CloneBuiltIn(f.GetValue(v), ctx));
                return copy;
            }
            if (v is Delegate || v is System.Type || v is MemberInfo) return v;
            object done;
            if (ctx.builtIn.TryGetValue(v, out done)) return done;
            if (v is Array sa)
            {
                Array da = (Array)sa.Clone();
                ctx.builtIn[v] = da;
                if (!IsPlainValue(t.GetElementType()))
                    for (int i = 0; i < sa.Length; i++) da.SetValue(CloneBuiltIn(sa.GetValue(i), ctx), i);
                return da;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                object dl = Activator.CreateInstance(t);
                ctx.builtIn[v] = dl;
                MethodInfo add = t.GetMethod("Add");
                foreach (object item in (IEnumerable)v) add.Invoke(dl, new[] { CloneBuiltIn(item, ctx) });
                return dl;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dd = (IDictionary)Activator.CreateInstance(t);
                ctx.builtIn[v] = dd;
                foreach (DictionaryEntry e in (IDictionary)v) dd[CloneBuiltIn(e.Key, ctx)] = CloneBuiltIn(e.Value, ctx);
                return dd;
            }
            if (t.Assembly == s_EngineAssembly || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy;
                try { copy = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
                ctx.builtIn[v] = copy;
                for (System.Type level = t; level != null && level != typeof(object); level = level.BaseType)
                {
                    bool builtIn = level.Assembly == s_EngineAssembly;
                    foreach (FieldInfo f in CopiedFields(level))
                    {
                        object fv = f.GetValue(v);
                        f.SetValue(copy, builtIn ? CloneBuiltIn(fv, ctx) : CloneSerialized(fv, f.FieldType, ctx, 1));
                    }
                }
                return copy;
            }
            return v;
        }
    }
}
