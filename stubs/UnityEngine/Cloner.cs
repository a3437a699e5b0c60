// Stand-in for UnityEngine.Object.Instantiate's work (Unity engine): clones a GameObject tree (live
// or a loaded description) into the scene with new component instances, their serialized fields
// deep-copied and references inside the tree pointed at the copies; the clone is "<name>(Clone)".
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if (!original) throw new System.ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneTree(g);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                CloneTree(c.gameObject, map);
                return map[c];
            }
            var copy = (Object)System.Activator.CreateInstance(original.GetType(), true);
            // Every instance field that is not readonly, private or not, is copied as it stands,
            // so references are shared. Unity copies only the serialized data of such an object,
            // so its non-serialized fields would start at their defaults there.
            foreach (var f in original.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
            copy.destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject root = Make(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;   // a clone starts at the root of the scene
            root.transform.localEulerAngles = original.transform.eulerAngles;
            foreach (var (from, to) in pairs) Serializer.CopyFields(from, to, map);
            Host.AwakeTree(root);
            return root;
        }

        static GameObject Make(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag };
            g.ActiveFlagQuiet = false;   // no Awake until the whole tree is copied
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            map[st] = t;
            t.SetParentLocal(parent);
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.localEulerAngles = st.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)System.Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.children) if (!child.gameObject.destroyed) Make(child.gameObject, t, map, pairs);
            g.ActiveFlagQuiet = src.active;
            return g;
        }
    }
}
