// Stand-in for the Unity engine's scene and prefab loading: builds GameObjects from the JSON
// descriptions in Assets (Scene.json, Resources/<path>.json), and loads text assets and blank
// placeholders for Resources.Load.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace StandIn
{
    internal static class Descriptions
    {
        // Objects a reference by name may point at: the description being built (and, for the
        // scene, every root of the scene).
        sealed class Context
        {
            public readonly List<GameObject> roots = new List<GameObject>();
            public readonly List<(object, JsonElement)> fields = new List<(object, JsonElement)>();
        }

        internal static void BuildScene(string file)
        {
            using JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), Options);
            var ctx = new Context();
            foreach (JsonElement d in doc.RootElement.EnumerateArray()) ctx.roots.Add(Build(d, null, false, ctx));
            ApplyFields(ctx);
            foreach (GameObject root in ctx.roots) Host.AwakeTree(root);
        }

        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        internal static Object LoadResource(string path, System.Type type)
        {
            string baseName = System.IO.Path.Combine(Host.AssetsPath, "Resources", path);
            string leaf = path.Substring(path.LastIndexOf('/') + 1);
            bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObject && System.IO.File.Exists(baseName + ".json"))
            {
                using JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(baseName + ".json"), Options);
                var ctx = new Context();
                GameObject g = Build(doc.RootElement, null, true, ctx, leaf);
                ctx.roots.Add(g);
                ApplyFields(ctx);
                return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;
            }
            if ((type == typeof(Object) || type == typeof(TextAsset)) && System.IO.File.Exists(baseName + ".txt"))
                return new TextAsset { name = leaf, content = System.IO.File.ReadAllText(baseName + ".txt") };

            // Missing art, sound or prefab: a blank placeholder of the asked type.
            Debug.Log("Resources.Load: no " + path + ", blank placeholder");
            // Unlike Unity, whose Resources.Load gives null when no asset is found at the path, a
            // request for a GameObject or component here gets a new GameObject named after the
            // last path segment. Other types get a fresh instance when they have a public
            // parameterless constructor, and null otherwise.
            if (wantsObject)
            {
                var g = new GameObject(leaf, true);
                return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;
            }
            if (type.IsAbstract || type.GetConstructor(System.Type.EmptyTypes) == null) return null;
            var o = (Object)System.Activator.CreateInstance(type);
            o.name = leaf;
            return o;
        }

        static GameObject Build(JsonElement d, Transform parent, bool asset, Context ctx, string defaultName = "GameObject")
        {
            var g = new GameObject(Str(d, "name") ?? defaultName, asset);
            g.ActiveFlagQuiet = false;
            if (Str(d, "tag") != null) g.tag = Str(d, "tag");
            Transform t = g.transform;
            t.SetParentLocal(parent);
            if (d.TryGetProperty("localPosition", out JsonElement lp)) t.localPosition = (Vector3)Convert(lp, typeof(Vector3), ctx);
            if (d.TryGetProperty("position", out JsonElement p)) t.position = (Vector3)Convert(p, typeof(Vector3), ctx);
            if (d.TryGetProperty("localScale", out JsonElement ls)) t.localScale = (Vector3)Convert(ls, typeof(Vector3), ctx);
            if (d.TryGetProperty("localEulerAngles", out JsonElement le)) t.localEulerAngles = (Vector3)Convert(le, typeof(Vector3), ctx);
            var fromRequire = new List<Component>();
            if (d.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement cd in comps.EnumerateArray())
                {
                    string typeName = Str(cd, "type");
                    System.Type type = FindType(typeName);
                    if (type == null) { Host.Error(g.name + ": no component type " + typeName); continue; }
                    Component c = type == typeof(Transform) ? t : null;
                    // A component already added because another one requires it takes these values.
                    if (c == null) c = g.components.Find(x => x.GetType() == type && fromRequire.Contains(x));
                    if (c != null) fromRequire.Remove(c);
                    else
                    {
                        int before = g.components.Count;
                        c = g.AddComponentQuiet(type);
                        for (int i = before; i < g.components.Count; i++) if (g.components[i] != c) fromRequire.Add(g.components[i]);
                    }
                    ctx.fields.Add((c, cd));
                }
            if (d.TryGetProperty("children", out JsonElement kids))
                foreach (JsonElement kd in kids.EnumerateArray()) Build(kd, t, asset, ctx);
            g.ActiveFlagQuiet = !d.TryGetProperty("active", out JsonElement a) || a.GetBoolean();
            return g;
        }

        static string Str(JsonElement d, string key)
        {
            return d.ValueKind == JsonValueKind.Object && d.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        static readonly Dictionary<string, System.Type> types = new Dictionary<string, System.Type>();
        static System.Type FindType(string name)
        {
            if (name == null) return null;
            if (types.TryGetValue(name, out System.Type t)) return t;
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
                    foreach (System.Type c in SafeTypes(asm))
                        if ((c.Name == name || c.FullName == name) && typeof(Component).IsAssignableFrom(c)) return types[name] = c;
                LoadReferences();   // the game's assembly may not be loaded before its first type is used
            }
            return null;
        }
        static void LoadReferences()
        {
            foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
                foreach (AssemblyName r in asm.GetReferencedAssemblies())
                    if (!r.Name.StartsWith("System") && !r.Name.StartsWith("Microsoft") && r.Name != "netstandard" && r.Name != "mscorlib")
                        try { Assembly.Load(r); } catch (System.IO.IOException) { }
        }
        static System.Type[] SafeTypes(Assembly asm)
        {
            try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return System.Array.FindAll(e.Types, x => x != null); }
        }

        static void ApplyFields(Context ctx)
        {
            for (int i = 0; i < ctx.fields.Count; i++) SetFields(ctx.fields[i].Item1, ctx.fields[i].Item2, ctx);
        }

        // Sets the description's values on the object's serialized fields (or a settable property).
        static void SetFields(object target, JsonElement d, Context ctx)
        {
            System.Type type = target.GetType();
            foreach (JsonProperty prop in d.EnumerateObject())
            {
                if (prop.Name == "type" && target is Component) continue;   // the component's class
                string name = prop.Name.StartsWith("@") ? prop.Name.Substring(1) : prop.Name;   // "@type": a field named type
                FieldInfo f = System.Array.Find(Serializer.Fields(type), x => x.Name == name);
                try
                {
                    if (f != null) { f.SetValue(target, Convert(prop.Value, f.FieldType, ctx)); continue; }
                    PropertyInfo pi = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (pi != null && pi.CanWrite) { pi.SetValue(target, Convert(prop.Value, pi.PropertyType, ctx)); continue; }
                    Host.Error(type.Name + ": no serialized field " + prop.Name);
                }
                catch (System.Exception e) when (!(e is System.OutOfMemoryException))
                {
                    Host.Error(type.Name + "." + prop.Name + ": " + e.Message);
                }
            }
        }

        static float F(JsonElement e, int i) { return e.GetArrayLength() > i ? e[i].GetSingle() : 0f; }

        static object Convert(JsonElement e, System.Type t, Context ctx)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? System.Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? System.Enum.Parse(t, e.GetString(), true) : System.Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive)
                return System.Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) return new Vector2(F(e, 0), F(e, 1));
            if (t == typeof(Vector3)) return new Vector3(F(e, 0), F(e, 1), F(e, 2));
            if (t == typeof(Color)) return new Color(F(e, 0), F(e, 1), F(e, 2), e.GetArrayLength() > 3 ? F(e, 3) : 1f);
            if (t == typeof(Rect)) return new Rect(F(e, 0), F(e, 1), F(e, 2), F(e, 3));
            if (t == typeof(Quaternion)) return Quaternion.Euler(new Vector3(F(e, 0), F(e, 1), F(e, 2)));
            if (t.IsArray)
            {
                var arr = System.Array.CreateInstance(t.GetElementType(), e.GetArrayLength());
                for (int i = 0; i < arr.Length; i++) arr.SetValue(Convert(e[i], t.GetElementType(), ctx), i);
                return arr;
            }
            if (Serializer.IsList(t))
            {
                var list = (IList)System.Activator.CreateInstance(t);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], ctx));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, ctx);
            object o = Serializer.NewInstance(t);
            if (!t.IsValueType) Serializer.ApplyDefaults(o);
            SetFields(o, e, ctx);
            return o;
        }

        // A name of an object in the description (the scene), else a Resources path.
        static Object Reference(string name, System.Type t, Context ctx)
        {
            bool isObject = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            // References are looked up by object name, unlike Unity scenes, which keep references
            // to the objects themselves. The first depth-first match under the earliest root wins,
            // so of two objects sharing a name only that first one can be reached. A name not
            // found here falls through to Resources.Load.
            if (isObject)
                foreach (GameObject root in ctx.roots)
                {
                    GameObject g = FindInTree(root, name);
                    if (g == null) continue;
                    if (t == typeof(GameObject)) return g;
                    Component c = g.GetComponent(t);
                    if (c != null) return c;
                }
            Object res = Resources.Load(name, t == typeof(GameObject) ? typeof(GameObject) : t);
            if (res == null) Host.Error("no object or resource " + name + " for a " + t.Name);
            return res;
        }

        static GameObject FindInTree(GameObject g, string name)
        {
            if (g.name == name) return g;
            foreach (Transform child in g.transform.children)
            {
                GameObject hit = FindInTree(child.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }
    }
}
