// Stand-in for part of the Unity engine: UnityEngine.Events, the events behind Button.onClick and
// InputField.onEndEdit. Invoke runs the listeners in the order they were added; an exception from a
// listener is logged and ends that Invoke, as Unity's event system does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> m_Calls = new List<Delegate>();

        internal UnityEventBase Copy()
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            e.m_Calls = new List<Delegate>(m_Calls);
            return e;
        }

        internal void Run(params object[] args)
        {
            try
            {
                foreach (Delegate d in m_Calls.ToArray())
                {
                    d.DynamicInvoke(args);
                }
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                Runtime.LogException(e.InnerException ?? e);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { Run(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void Invoke(T0 arg0) { Run(arg0); }
    }
}
