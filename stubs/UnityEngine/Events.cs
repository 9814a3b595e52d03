// Stand-in for the Unity engine's UnityEvent and UnityAction. Listeners added at run time are
// called in order; listeners set up "in the inspector" (AddPersistentListener, the host's) are
// also kept when an object is cloned, as Unity keeps them.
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

        internal void CopyPersistent(UnityEventBase other)
        {
            if (other == null) return;
            persistent.Clear();
            persistent.AddRange(other.persistent);
        }

        protected IEnumerable<Delegate> Listeners()
        {
            foreach (var d in persistent.ToArray()) yield return d;
            foreach (var d in runtime.ToArray()) yield return d;
        }

        public void RemoveAllListeners() { runtime.Clear(); }

        public int GetPersistentEventCount() { return persistent.Count; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void Invoke() { foreach (UnityAction d in Listeners()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Listeners()) d(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> d in Listeners()) d(arg0, arg1); }
    }
}
