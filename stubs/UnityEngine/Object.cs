// Stand-in for UnityEngine.Object (Unity engine): the base of every engine object; name,
// Instantiate, deferred Destroy, and "a destroyed object equals null and reads false".
namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : objName; }
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else objName = value ?? ""; }
        }

        public static Object Instantiate(Object original) { return StandIn.Cloner.Instantiate(original); }
        /// <summary>
        /// This stub has only the one-argument form; Unity also offers Destroy with a delay in
        /// seconds.
        /// </summary>
        public static void Destroy(Object obj) { StandIn.Host.QueueDestroy(obj); }
        public static void DestroyObject(Object obj) { StandIn.Host.QueueDestroy(obj); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return other is Object o && this == o;
        }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }
}
