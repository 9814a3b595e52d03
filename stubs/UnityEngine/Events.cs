// Stand-in for the Unity engine's UnityEvent and UnityAction. Listeners added at run time are
// called in order; listeners set up "in the inspector" (AddPersistentListener, the host's) are
// also kept when an object is cloned, as Unity keeps them: a listener on an object of the cloned
// tree goes to that object's clone.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        internal void CopyPersistent(UnityEventBase other, IDictionary<Object, Object> clones)
        {
            if (other == null) return;
            persistent.Clear();
            foreach (var d in other.persistent)
                persistent.Add(d.Target is Object o && clones.TryGetValue(o, out var c) ? Delegate.CreateDelegate(d.GetType(), c, d.Method) : d);
        }

        protected IEnumerable<Delegate> Listeners()
        {
            foreach (var d in persistent.ToArray()) yield return d;
            foreach (var d in runtime.ToArray()) yield return d;
        }

        public void RemoveAllListeners() { runtime.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke() { foreach (UnityAction d in Listeners()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        /// <summary>An inspector listener that takes no argument, as Unity allows.</summary>
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke(T0 arg0) { foreach (var d in Listeners()) if (d is UnityAction<T0> a) a(arg0); else ((UnityAction)d)(); }
    }
}
