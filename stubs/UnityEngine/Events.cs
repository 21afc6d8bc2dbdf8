// Stand-in for the Unity engine (UnityEngine.Events): UnityAction and UnityEvent with runtime and persistent (prefab) listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// A listener set in the Inspector (here: in a prefab description): a public method, by name, of a script on TARGET.
    [Serializable]
    internal class PersistentCall
    {
        public GameObject target;
        public string methodName;

        internal void Invoke(object[] args)
        {
            foreach (var c in target.m_components.OfType<MonoBehaviour>().Where(c => !c.m_destroyed).ToList())
            {
                var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= args.Length);
                if (m == null) continue;
                try { m.Invoke(c, args.Take(m.GetParameters().Length).ToArray()); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
            Debug.LogWarning("Persistent listener: no public method " + methodName + " on a script of " + target.name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        /// The persistent listeners, then the runtime ones (over a copy, so listeners may change the list).
        internal IEnumerable<T> Calls<T>(object[] args)
        {
            foreach (var p in m_PersistentCalls.ToList()) p.Invoke(args);
            return m_Calls.ToList().Cast<T>();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.RemoveAll(call.Equals);
        public void Invoke() { foreach (var d in Calls<UnityAction>(new object[0])) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.RemoveAll(call.Equals);
        public void Invoke(T0 arg0) { foreach (var d in Calls<UnityAction<T0>>(new object[] { arg0 })) d(arg0); }
    }
}
