// Stand-in for UnityEngine.AndroidJavaClass and AndroidJavaObject (Unity engine): the Java bridge.
// There is no Java runtime here (the platform is never Android); the objects keep the class name
// and arguments and every call answers the type's default value.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal readonly string className;
        internal readonly object[] args;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; this.args = args; }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject " + className + "." + methodName + ": no Java runtime"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) { Debug.Log("AndroidJavaClass " + className + "." + fieldName + ": no Java runtime"); return default(T); }
        public T CallStatic<T>(string methodName, params object[] args) { Debug.Log("AndroidJavaClass " + className + "." + methodName + ": no Java runtime"); return default(T); }
    }
}
