// Stand-in for the Unity engine's serializer: which fields are serialized (public or
// [SerializeField], not static/readonly/[NonSerialized], of a serializable type), the defaults a
// created component gets (arrays, lists, strings and [Serializable] objects never null), and the
// deep copy Instantiate makes of them.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

#pragma warning disable SYSLIB0050   // the NotSerialized/Serializable flags are exactly what Unity reads

namespace StandIn
{
    internal static class Serializer
    {
        static readonly Dictionary<System.Type, FieldInfo[]> cache = new Dictionary<System.Type, FieldInfo[]>();
        const int MaxDepth = 7;   // Unity stops nesting serializable classes at this depth

        internal static FieldInfo[] Fields(System.Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] f)) return f;
            var list = new List<FieldInfo>();
            for (System.Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsInitOnly || fi.IsLiteral || (fi.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(fi.FieldType)) continue;
                    list.Add(fi);
                }
            return cache[type] = list.ToArray();
        }

        internal static bool IsList(System.Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool CustomSerializable(System.Type t)
        {
            return (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && !typeof(Object).IsAssignableFrom(t)
                && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Namespace != "System" && !t.IsGenericType && t != typeof(string);
        }

        internal static bool Serializable(System.Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Rect) || t == typeof(Quaternion) || t == typeof(Bounds)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && Serializable(t.GetElementType());
            if (IsList(t)) { System.Type e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && Serializable(e); }
            return CustomSerializable(t);
        }

        internal static object NewInstance(System.Type t)
        {
            if (t.IsValueType) return System.Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // Fills null arrays, lists, strings and serializable objects, as Unity's deserializer does.
        internal static void ApplyDefaults(object target, int depth = 0)
        {
            if (depth > MaxDepth) return;
            // Null elements inside arrays and lists of [Serializable] classes stay null here,
            // unlike Unity's deserializer, which gives each one a new instance.
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                System.Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = System.Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) v = System.Activator.CreateInstance(t);
                    else if (CustomSerializable(t) && depth < MaxDepth) v = NewInstance(t);
                    if (v != null) f.SetValue(target, v);
                }
                if (v != null && CustomSerializable(t) && !t.IsValueType) ApplyDefaults(v, depth + 1);
            }
        }

        // Copies the serialized fields of one object onto another of the same type.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
        }

        static object Copy(object v, System.Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // The copy follows the value's runtime type and ignores `declared`. A field of a base
            // class type holding a derived instance therefore stays derived in the clone, unlike
            // Unity's serializer, which rebuilds such a value as the field's declared type.
            System.Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is System.Array arr)
            {
                var copy = System.Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), t.GetElementType(), map, depth), i);
                return copy;
            }
            if (IsList(t))
            {
                var list = (IList)System.Activator.CreateInstance(t);
                System.Type e = t.GetGenericArguments()[0];
                foreach (object item in (IList)v) list.Add(Copy(item, e, map, depth));
                return list;
            }
            if (CustomSerializable(t))
            {
                if (depth >= MaxDepth) return null;
                object copy = NewInstance(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;   // engine structs (Vector3, Color ...) are copied by value
        }
    }
}
