// Stand-in for the Unity engine API: UnityEvent and UnityEvent<T0>. Plain .NET code, not Unity.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private static readonly object[] s_NoArgs = new object[0];

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate d in PrepareInvoke(s_NoArgs, Type.EmptyTypes))
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private static readonly Type[] s_ArgTypes = new Type[] { typeof(T0) };

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in PrepareInvoke(new object[] { arg0 }, s_ArgTypes))
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
