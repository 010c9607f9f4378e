// Stand-in for the Unity engine: UnityEngine.Events. Listeners added while a scene builder runs are the
// scene's own (persistent): Instantiate copies them (pointed at the clone) and RemoveAllListeners keeps them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<Delegate> persistent = new List<Delegate>();
        readonly List<Delegate> runtime = new List<Delegate>();

        internal void AddCall(Delegate d) { (Engine.Building ? persistent : runtime).Add(d); }

        /// Removes the listeners added at run time.
        public void RemoveAllListeners() { runtime.Clear(); }

        internal List<Delegate> Calls()
        {
            var all = new List<Delegate>(persistent);
            all.AddRange(runtime);
            return all;
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in persistent)
            {
                object target;
                if (d.Target is Object && map.TryGetValue(d.Target, out target)) copy.persistent.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
                else copy.persistent.Add(d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) a(arg0); }
    }
}
