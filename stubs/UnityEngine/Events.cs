// Stand-in for UnityEngine.Events: the UnityAction delegates and UnityEvent with its runtime listeners
// (those added by AddListener) and its persistent ones (those that a scene or prefab holds, which the host
// lays out through UnityHost.AddPersistentListener); Instantiate copies an event with its persistent
// listeners, pointing at the copies, and without its runtime listeners, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> calls = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> persistentCalls = new List<PersistentCall>();

        internal void Add(Delegate call) { if (call != null) calls.Add(call); }
        /// <summary>The listeners as they are when the event is raised (a listener may add or remove others).</summary>
        internal Delegate[] Calls => calls.ToArray();

        public void RemoveAllListeners() => calls.Clear();
    }

    /// <summary>A persistent listener: a method of an object, called with the object argument set with it.</summary>
    [Serializable]
    class PersistentCall
    {
        public Object target, argument;
        public string methodName;
        public void Invoke() => target.GetType().GetMethod(methodName, new[] { argument.GetType() }).Invoke(target, new object[] { argument });
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke()
        {
            foreach (var p in persistentCalls) p.Invoke();
            foreach (UnityAction call in Calls) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls) call(arg0);
        }
    }
}
