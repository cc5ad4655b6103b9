// Stand-in for part of the Unity engine: coroutines (yield null, WaitForSeconds in scaled time,
// WaitForSecondsRealtime in unscaled time, WaitForEndOfFrame, a nested IEnumerator or Coroutine,
// a WWW) and Invoke/InvokeRepeating by method name in scaled time. StartCoroutine runs the first
// step at once, as Unity does; a coroutine stops when its object is deactivated or destroyed (not
// when the script is disabled).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // As in Unity, a yield instruction that is an IEnumerator: the coroutine runs it as a nested
    // one, which keeps waiting, a frame at a time, until the unscaled time has passed.
    public class WaitForSecondsRealtime : IEnumerator
    {
        readonly double m_WaitUntil;
        public WaitForSecondsRealtime(float time) { m_WaitUntil = Runtime.s_Realtime + time; }
        /// <summary>
        /// The 1e-6 slack is this stub's own. Unity's WaitForSecondsRealtime keeps waiting while
        /// the realtime is strictly below its end time, so here a wait that falls short by less
        /// than a microsecond already counts as over.
        /// </summary>
        public bool MoveNext() { return Runtime.s_Realtime < m_WaitUntil - 1e-6; }
        public object Current { get { return null; } }
        public void Reset() { }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Runtime.Wait m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal object m_WaitObject;

        internal Coroutine() { }
    }

    internal static partial class Runtime
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Coroutine, Www }

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Time;
            public float Rate;
            public bool Cancelled;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = mb;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            MethodInfo m = FindMethod(mb.GetType(), methodName, hasValue ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object v = value;
                Type pt = ps[0].ParameterType;
                if (v != null && !pt.IsInstanceOfType(v)) v = Convert.ChangeType(v, pt, CultureInfo.InvariantCulture);
                args = new object[] { v };
            }
            IEnumerator routine = Call(mb, m, args) as IEnumerator;
            return StartCoroutine(mb, routine, methodName);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == mb && !c.m_Done && match(c)) c.m_Done = true;
            }
        }

        // Runs the coroutine until its next yield; a nested IEnumerator runs at once, as in Unity.
        static void Resume(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_WaitFrame = s_FrameCount;
                co.m_WaitObject = null;
                if (y is IEnumerator)
                {
                    co.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                Coroutine inner = y as Coroutine;
                if (inner != null)
                {
                    if (inner.m_Done) continue;
                    co.m_Wait = Wait.Coroutine;
                    co.m_WaitObject = inner;
                    return;
                }
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null)
                {
                    co.m_Wait = Wait.Seconds;
                    co.m_WaitUntil = s_Time + w.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_Wait = Wait.EndOfFrame;
                    co.m_WaitFrame = s_InFrame ? s_FrameCount : s_FrameCount + 1;
                    return;
                }
                if (y is WWW)
                {
                    co.m_Wait = Wait.Www;
                    co.m_WaitObject = y;
                    return;
                }
                co.m_Wait = Wait.NextFrame;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && c.m_Wait == Wait.Coroutine && c.m_WaitObject == co) Resume(c);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                bool ready;
                switch (co.m_Wait)
                {
                    case Wait.EndOfFrame:
                        ready = endOfFrame && s_FrameCount >= co.m_WaitFrame;
                        break;
                    case Wait.NextFrame:
                        ready = !endOfFrame && s_FrameCount > co.m_WaitFrame;
                        break;
                    case Wait.Seconds:
                        ready = !endOfFrame && s_FrameCount > co.m_WaitFrame && s_Time >= co.m_WaitUntil - 1e-6;
                        break;
                    case Wait.Www:
                        ready = !endOfFrame && s_FrameCount > co.m_WaitFrame && ((WWW)co.m_WaitObject).isDone;
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready) Resume(co);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.Owner = mb;
            e.Method = method;
            e.Time = s_Time + time;
            e.Rate = rate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (e.Owner == mb && (method == null || e.Method == method)) e.Cancelled = true;
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled || e.Owner.m_Destroyed || s_Time < e.Time - 1e-6) continue;
                if (e.Rate < 0f) e.Cancelled = true;
                else e.Time += e.Rate;
                MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, 0);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                    continue;
                }
                Call(e.Owner, m, null);
            }
        }
    }
}
