// Stand-in for the Unity engine API: the Engine's coroutine scheduler and Invoke timers (our own host class, not Unity).
// Plain .NET code, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        enum CoroutinePhase { Normal, Fixed, EndOfFrame }

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        // Number of Step() calls begun: a yield made during (or before) step n resumes in step n+1 at the earliest.
        static int s_StepCount;

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float rate;      // < 0: once
            public bool cancelled;
        }

        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Root = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Add(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine co)
        {
            // Caps one advance at 100000 MoveNext calls, nested routines included; past that the
            // coroutine is logged as not yielding and ended. Unity has no such cap and keeps
            // running a routine that never yields.
            for (int guard = 0; guard < 100000; guard++)
            {
                if (co.m_Done) return;
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Add(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_YieldFrame = s_StepCount;
                if (y is WaitForSeconds w) co.m_ResumeTime = Time.time + w.m_Seconds;
                else if (y is WaitForSecondsRealtime r) { bool _ = r.keepWaiting; }
                return;
            }
            Debug.LogError("Coroutine of " + co.m_Owner.name + " did not yield");
            co.m_Done = true;
        }

        static bool Ready(Coroutine co, CoroutinePhase phase)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return phase == CoroutinePhase.EndOfFrame;
            if (w is WaitForFixedUpdate) return phase == CoroutinePhase.Fixed;
            if (phase != CoroutinePhase.Normal || s_StepCount <= co.m_YieldFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.s_Time >= co.m_ResumeTime;
            if (w is CustomYieldInstruction c)
            {
                try { return !c.keepWaiting; }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return false; }
            }
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void RunCoroutines(CoroutinePhase phase)
        {
            if (s_Coroutines.Count == 0) return;
            Coroutine[] all = s_Coroutines.ToArray();
            foreach (Coroutine co in all)
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (c.m_Done || !ReferenceEquals(c.m_Owner, owner)) continue;
                if ((co != null && ReferenceEquals(c, co)) || (routine != null && ReferenceEquals(c.m_Root, routine)) || (methodName != null && c.m_MethodName == methodName))
                    c.m_Done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
        }

        // ----- Invoke -----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeatRate)
        {
            if (repeatRate >= 0f && repeatRate <= 0.00001f)
            {
                Debug.LogError("Invoke repeat rate has to be larger than 0.00001F)");
                return;
            }
            MethodInfo m = FindMessage(target.GetType(), method, 0, false);
            if (m == null || m.GetParameters().Length != 0)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            InvokeEntry e = new InvokeEntry();
            e.target = target;
            e.method = method;
            e.due = Time.time + Math.Max(0f, time);
            e.rate = repeatRate;
            s_Invokes.Add(e);
        }

        static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            InvokeEntry[] all = s_Invokes.ToArray();
            float now = Time.s_Time;
            foreach (InvokeEntry e in all)
            {
                if (e.cancelled) continue;
                if (e.target.m_Destroyed) { e.cancelled = true; continue; }
                if (e.due > now) continue;
                if (e.rate > 0f) e.due += e.rate;
                else e.cancelled = true;
                CallMessage(e.target, e.method);
            }
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.cancelled && ReferenceEquals(e.target, target) && (method == null || e.method == method)) return true;
            return false;
        }
    }
}
