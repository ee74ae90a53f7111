// Stand-in for the Unity engine API: UnityEventBase and its persistent (inspector-made) calls. Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6,
    }

    // One listener set up in the inspector (here: by a builder through Engine.AddPersistentListener): a method of
    // a target Object called by name, with the event's arguments, no argument, or one stored argument.
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal PersistentListenerMode m_Mode;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
        [SerializeField] internal string m_StringArgument;
        [SerializeField] internal bool m_BoolArgument;

        [NonSerialized] private Type m_CachedType;
        [NonSerialized] private MethodInfo m_CachedMethod;
        [NonSerialized] private bool m_CachedUsesEventArgs;

        /// <summary>
        /// Every stored call runs whenever it has a target and a method name, unlike Unity, where
        /// each persistent call also has a call state and one set to Off is never invoked.
        /// </summary>
        internal void Invoke(object[] eventArgs, Type[] eventArgTypes)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
                return;
            Type type = m_Target.GetType();
            if (m_CachedType != type)
            {
                m_CachedMethod = Resolve(type, eventArgTypes, out m_CachedUsesEventArgs);
                m_CachedType = type;
            }
            if (m_CachedMethod == null)
                return;

            object[] args;
            if (m_CachedUsesEventArgs)
                args = eventArgs;
            else if (m_CachedMethod.GetParameters().Length == 0)
                args = new object[0];
            else
                args = new object[] { StoredArgument() };
            try
            {
                m_CachedMethod.Invoke(m_Target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
        }

        private object StoredArgument()
        {
            switch (m_Mode)
            {
                case PersistentListenerMode.Object: return m_ObjectArgument;
                case PersistentListenerMode.Int: return m_IntArgument;
                case PersistentListenerMode.Float: return m_FloatArgument;
                case PersistentListenerMode.String: return m_StringArgument;
                case PersistentListenerMode.Bool: return m_BoolArgument;
            }
            return null;
        }

        private MethodInfo Resolve(Type type, Type[] eventArgTypes, out bool usesEventArgs)
        {
            usesEventArgs = false;
            switch (m_Mode)
            {
                // When no method takes the event's arguments, this falls back to a method with no
                // parameters, unlike Unity, where an event-defined call binds only to a method
                // matching the event's argument types.
                case PersistentListenerMode.EventDefined:
                    MethodInfo m = Find(type, eventArgTypes);
                    if (m != null)
                    {
                        usesEventArgs = true;
                        return m;
                    }
                    return Find(type, Type.EmptyTypes);
                case PersistentListenerMode.Void:
                    return Find(type, Type.EmptyTypes);
                case PersistentListenerMode.Object:
                    return Find(type, new Type[] { m_ObjectArgument != null ? m_ObjectArgument.GetType() : typeof(Object) });
                case PersistentListenerMode.Int:
                    return Find(type, new Type[] { typeof(int) });
                case PersistentListenerMode.Float:
                    return Find(type, new Type[] { typeof(float) });
                case PersistentListenerMode.String:
                    return Find(type, new Type[] { typeof(string) });
                case PersistentListenerMode.Bool:
                    return Find(type, new Type[] { typeof(bool) });
            }
            return null;
        }

        // An instance method of that name (on the type or a base) whose parameters accept the given argument types.
        private MethodInfo Find(Type type, Type[] argTypes)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != m_MethodName || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != argTypes.Length)
                        continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length && fits; i++)
                        fits = ps[i].ParameterType.IsAssignableFrom(argTypes[i]);
                    if (fits)
                        return m;
                }
            }
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        // Listeners added from code; never serialized, so not copied by Instantiate (as in Unity).
        [NonSerialized] private List<Delegate> m_Calls;

        internal List<PersistentCall> persistentCalls
        {
            get
            {
                if (m_PersistentCalls == null)
                    m_PersistentCalls = new List<PersistentCall>();
                return m_PersistentCalls;
            }
        }

        public int GetPersistentEventCount()
        {
            return persistentCalls.Count;
        }

        public void RemoveAllListeners()
        {
            if (m_Calls != null)
                m_Calls.Clear();
        }

        internal void AddCall(Delegate call)
        {
            if (call == null)
                return;
            if (m_Calls == null)
                m_Calls = new List<Delegate>();
            m_Calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            if (call == null || m_Calls == null)
                return;
            m_Calls.RemoveAll(d => d.Equals(call));
        }

        // The persistent calls run first, then the runtime listeners as they were when Invoke began.
        internal Delegate[] PrepareInvoke(object[] eventArgs, Type[] eventArgTypes)
        {
            if (m_PersistentCalls != null && m_PersistentCalls.Count > 0)
            {
                PersistentCall[] persistent = m_PersistentCalls.ToArray();
                foreach (PersistentCall call in persistent)
                    call.Invoke(eventArgs, eventArgTypes);
            }
            if (m_Calls == null || m_Calls.Count == 0)
                return Array.Empty<Delegate>();
            // As Unity: a listener whose target is a destroyed Object is skipped.
            return m_Calls.FindAll(d => !(d.Target is Object o) || o != null).ToArray();
        }
    }
}
