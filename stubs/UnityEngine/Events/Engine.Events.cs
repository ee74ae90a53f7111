// Stand-in for the Unity engine API: builder support for inspector-made event listeners (our own Engine class).
// Plain .NET code, not Unity.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Engine
    {
        // What the inspector does for a UnityEvent: target.method is called on Invoke, with the event's own
        // arguments (arg null; a method without parameters also fits) or with the stored arg
        // (int, float, string, bool or a UnityEngine.Object). Kept in the event's serialized data, so Instantiate copies it
        // and points targets inside the copied object at the copies.
        public static void AddPersistentListener(UnityEventBase ev, Object target, string method, object arg = null)
        {
            if (ev == null)
                throw new ArgumentNullException("ev");
            PersistentCall call = new PersistentCall();
            call.m_Target = target;
            call.m_MethodName = method;
            if (arg == null)
                call.m_Mode = PersistentListenerMode.EventDefined;
            else if (arg is int)
            {
                call.m_Mode = PersistentListenerMode.Int;
                call.m_IntArgument = (int)arg;
            }
            else if (arg is float || arg is double)
            {
                call.m_Mode = PersistentListenerMode.Float;
                call.m_FloatArgument = Convert.ToSingle(arg);
            }
            else if (arg is string)
            {
                call.m_Mode = PersistentListenerMode.String;
                call.m_StringArgument = (string)arg;
            }
            else if (arg is bool)
            {
                call.m_Mode = PersistentListenerMode.Bool;
                call.m_BoolArgument = (bool)arg;
            }
            else if (arg is Object)
            {
                call.m_Mode = PersistentListenerMode.Object;
                call.m_ObjectArgument = (Object)arg;
            }
            else
                throw new ArgumentException("A persistent listener argument is an int, float, string, bool or UnityEngine.Object, not " + arg.GetType());
            ev.persistentCalls.Add(call);
        }
    }
}
