/*
 * Keeps listeners per event name and calls them when that name is broadcast. Adding and removing
 * change a per-name list under a lock. A broadcast copies the list first and then runs each
 * listener outside the lock. A listener whose delegate type matches the broadcast is called
 * directly. Any other listener goes through a reflection check of its parameters against the
 * actual values. Exceptions from one listener are logged, and the remaining listeners still run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Broadcast
{
    /// <summary>
    /// 消息中心: listeners are kept per event name (usually MSG_*.X.ToString()) and take 0 to 3 typed
    /// arguments. A broadcast reaches every listener of its name whose parameters accept the
    /// arguments, in the order they were added.
    /// </summary>
    public class BroadcastMsg
    {
        private static BroadcastMsg _instance;

        public static BroadcastMsg Instance
        {
            get
            {
                // The instance is created on first access.
                if (_instance == null)
                {
                    _instance = new BroadcastMsg();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each list keeps its listeners in the order they were added. Duplicates are allowed: a
        /// handler added twice is called twice.
        /// </summary>
        private readonly Dictionary<string, List<Delegate>> _listeners = new Dictionary<string, List<Delegate>>();
        /// <summary>
        /// Guards _listeners and its lists. Listeners run only after the snapshot is taken, so they
        /// never run while the lock is held.
        /// </summary>
        private readonly object _lock = new object();

        #region AddListener
        public void AddListener(string eventType, Callback handler) { _add(eventType, handler); }
        public void AddListener<T>(string eventType, Callback<T> handler) { _add(eventType, handler); }
        public void AddListener<T, U>(string eventType, Callback<T, U> handler) { _add(eventType, handler); }
        public void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { _add(eventType, handler); }

        /// <summary>
        /// Web replies: lets a RecWebBase handler be passed without type arguments.
        /// </summary>
        public void AddListener(string eventType, Callback<RecWebBase> handler) { _add(eventType, handler); }
        #endregion

        #region ReleaseListener / RemoveListener
        /// <summary>
        /// Releasing and removing share _remove; RemoveListener&lt;T&gt; does the same as
        /// ReleaseListener&lt;T&gt;.
        /// </summary>
        public void ReleaseListener(string eventType, Callback handler) { _remove(eventType, handler); }
        public void ReleaseListener<T>(string eventType, Callback<T> handler) { _remove(eventType, handler); }
        public void ReleaseListener<T, U>(string eventType, Callback<T, U> handler) { _remove(eventType, handler); }
        public void ReleaseListener<T, U, V>(string eventType, Callback<T, U, V> handler) { _remove(eventType, handler); }
        public void ReleaseListener(string eventType, Callback<RecWebBase> handler) { _remove(eventType, handler); }

        public void RemoveListener<T>(string eventType, Callback<T> handler) { _remove(eventType, handler); }
        #endregion

        #region Broadcast
        public void Broadcast(string eventType)
        {
            foreach (Delegate d in _snapshot(eventType))
            {
                // The cast fails for a delegate of another shape, such as a Callback<int> under a
                // name broadcast with no arguments. That delegate then goes through _invokeLoose,
                // which logs the mismatch.
                Callback cb = d as Callback;
                if (cb != null)
                {
                    _call(eventType, () => cb());
                }
                else
                {
                    _invokeLoose(eventType, d, new object[0]);
                }
            }
        }

        public void Broadcast<T>(string eventType, T arg1)
        {
            foreach (Delegate d in _snapshot(eventType))
            {
                // When this cast fails, the loose path checks the listener's parameter types
                // against the runtime value of arg1.
                Callback<T> cb = d as Callback<T>;
                if (cb != null)
                {
                    _call(eventType, () => cb(arg1));
                }
                else
                {
                    _invokeLoose(eventType, d, new object[] { arg1 });
                }
            }
        }

        public void Broadcast<T, U>(string eventType, T arg1, U arg2)
        {
            foreach (Delegate d in _snapshot(eventType))
            {
                Callback<T, U> cb = d as Callback<T, U>;
                if (cb != null)
                {
                    _call(eventType, () => cb(arg1, arg2));
                }
                else
                {
                    _invokeLoose(eventType, d, new object[] { arg1, arg2 });
                }
            }
        }

        public void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
        {
            foreach (Delegate d in _snapshot(eventType))
            {
                Callback<T, U, V> cb = d as Callback<T, U, V>;
                if (cb != null)
                {
                    _call(eventType, () => cb(arg1, arg2, arg3));
                }
                else
                {
                    _invokeLoose(eventType, d, new object[] { arg1, arg2, arg3 });
                }
            }
        }
        #endregion

        private void _add(string eventType, Delegate handler)
        {
            // A null name or handler is ignored without any message.
            if (eventType == null || handler == null)
            {
                return;
            }
            lock (_lock)
            {
                List<Delegate> list;
                // The list for a name is created on its first listener.
                if (!_listeners.TryGetValue(eventType, out list))
                {
                    list = new List<Delegate>();
                    _listeners.Add(eventType, list);
                }
                list.Add(handler);
            }
        }

        /// <summary>
        /// Removes the most recently added equal listener (same method and target).
        /// </summary>
        private void _remove(string eventType, Delegate handler)
        {
            if (eventType == null || handler == null)
            {
                return;
            }
            lock (_lock)
            {
                List<Delegate> list;
                if (!_listeners.TryGetValue(eventType, out list))
                {
                    return;
                }
                // Searches from the end and removes only one entry. A handler added twice and
                // released once is still called once.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    // Delegate equality compares the target object and the method.
                    if (list[i].Equals(handler))
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
                // Empty lists are dropped so the dictionary holds only names that have listeners.
                if (list.Count == 0)
                {
                    _listeners.Remove(eventType);
                }
            }
        }

        /// <summary>
        /// A copy, so listeners added or released during a broadcast take effect from the next one.
        /// </summary>
        private Delegate[] _snapshot(string eventType)
        {
            if (eventType == null)
            {
                return new Delegate[0];
            }
            lock (_lock)
            {
                List<Delegate> list;
                if (!_listeners.TryGetValue(eventType, out list))
                {
                    return new Delegate[0];
                }
                // The copy is made under the lock, so a broadcast never iterates a list that
                // another call is changing.
                return list.ToArray();
            }
        }

        /// <summary>
        /// A listener registered with other type arguments still gets the call when its parameters
        /// accept the values (a RecLogin reaches a Callback&lt;RecWebBase&gt;).
        /// </summary>
        private void _invokeLoose(string eventType, Delegate d, object[] args)
        {
            ParameterInfo[] ps = d.Method.GetParameters();
            // The parameter count must equal the argument count before any types are compared.
            bool match = ps.Length == args.Length;
            for (int i = 0; match && i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                if (args[i] == null)
                {
                    // A null value fits a reference or Nullable parameter: null into an int fails,
                    // and null into an int? passes.
                    match = !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null;
                }
                else
                {
                    // Checks the runtime value, not the broadcast's type argument, so a RecLogin
                    // passes a RecWebBase parameter.
                    match = pt.IsInstanceOfType(args[i]);
                }
            }
            if (!match)
            {
                // The listener is skipped after logging, and later listeners still run.
                UnityEngine.Debug.LogError("Broadcast " + eventType + ": listener " + d.Method.Name + " does not take these arguments");
                return;
            }
            // DynamicInvoke wraps a listener's exception in TargetInvocationException, which _call
            // unwraps for the log.
            _call(eventType, () => d.DynamicInvoke(args));
        }

        private void _call(string eventType, Action call)
        {
            try
            {
                call();
            }
            catch (TargetInvocationException e)
            {
                // Logs the listener's own exception when there is one, and the wrapper otherwise.
                UnityEngine.Debug.LogError("Broadcast " + eventType + ": " + (e.InnerException ?? e));
            }
            catch (Exception e)
            {
                // Catches exceptions from direct calls as well, so one failing listener does not
                // stop the broadcast.
                UnityEngine.Debug.LogError("Broadcast " + eventType + ": " + e);
            }
        }
    }
}
