// Stand-in for the Unity engine's message dispatch: a message (Awake, Update, SendMessage ...) is
// a method found by name on the runtime type and its bases, private ones too; the most-derived
// declaration wins, so a derived `new` method hides the base one. An IEnumerator result starts a
// coroutine, as Unity does for Start. Exceptions are logged and the frame goes on, as in Unity.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    internal static class Messages
    {
        static readonly Dictionary<(System.Type, string, int), MethodInfo> cache = new Dictionary<(System.Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(System.Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (cache.TryGetValue(key, out MethodInfo m)) return m;
            m = null;
            for (System.Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(Flags))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
            cache[key] = m;
            return m;
        }

        // Calls the message on one component; false when it has no such method.
        internal static bool Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return false;
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, args.Length == 0 ? null : args);
                if (r is IEnumerator e) Host.StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Host.Error(c.GetType().Name + "." + name + ": " + ex.InnerException);
            }
            return true;
        }
    }
}
