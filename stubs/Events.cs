// Stand-in for the Aya.Events library: methods marked [Listen] on a MonoListener hear the events
// dispatched with UEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Aya.Events
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ListenAttribute : Attribute
    {
        public readonly object type;
        public ListenAttribute(object type) { this.type = type; }
    }

    public class MonoListener : MonoBehaviour
    {
        // While true, a listener runs only while its component is active and enabled.
        public virtual bool ListenOnlyActive => true;

        protected void Awake() => UEvent.Register(this);

        public void Dispatch(object type, params object[] args) => UEvent.Dispatch(type, args);
    }

    public static class UEvent
    {
        static readonly List<(MonoListener listener, MethodInfo method, object type)> listeners =
            new List<(MonoListener, MethodInfo, object)>();

        internal static void Register(MonoListener listener)
        {
            foreach (var m in listener.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                foreach (var a in m.GetCustomAttributes<ListenAttribute>()) listeners.Add((listener, m, a.type));
            }
        }

        // Each method gets as many of the arguments as it takes.
        public static void Dispatch(object type, params object[] args)
        {
            listeners.RemoveAll(l => l.listener.gameObject.destroyed);
            foreach (var (listener, method, listened) in listeners.ToList())
            {
                if (!listened.Equals(type)) continue;
                if (listener.ListenOnlyActive && !listener.isActiveAndEnabled) continue;
                method.Invoke(listener, args.Take(method.GetParameters().Length).ToArray());
            }
        }
    }
}
