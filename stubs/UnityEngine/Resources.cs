// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): loads Assets/Resources/<path>.json
// object descriptions as inactive asset GameObjects (cached), <path>.txt as text assets, and
// otherwise a blank placeholder (missing art and sound).
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string content = "";
        public string text { get { return content; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, System.Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out Object hit) && hit) return hit;
            Object o = StandIn.Descriptions.LoadResource(path, systemTypeInstance);
            cache[key] = o;
            return o;
        }
    }
}
