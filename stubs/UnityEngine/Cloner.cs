// Stand-in for the Unity engine (UnityEngine): the copy behind Object.Instantiate (whole hierarchy, serialized fields, references remapped)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies are made by reflection rather than by Unity's serializer, so the results differ from
    /// Unity's in the cases noted below.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly object Skip = new object();
        private static readonly Assembly engine = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();

        /// <summary>A copy of original's object and hierarchy, placed at (pos, rot) if setPose, else at the original's world pose.</summary>
        internal static Object Instantiate(Object original, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (original is null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                var o = original.ShallowCopy();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(src, map, pairs);
            foreach (var (s, d) in pairs)
            {
                CopyFields(s, d, map);
                if (s is Behaviour b)
                    ((Behaviour)d).enabledFlag = b.enabledFlag;
            }
            root.name = src.name + "(Clone)";
            root.transform.position = setPose ? pos : src.transform.position;
            root.transform.rotation = setPose ? rot : src.transform.rotation;
            EngineHost.SyncTree(root);
            return original is Component c ? (Object)map[c] : root;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            Transform st = src.transform, t = g.transform;
            t.lp = st.lp;
            t.lr = st.lr;
            t.ls = st.ls;
            map[src] = g;
            map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in st.children)
                if (!child.go.destroyed)
                    CopyTree(child.go, map, pairs).transform.Link(t);
            return g;
        }

        // The fields a copy carries, most derived type first (looked up once per type: Instantiate runs during play).
        // Game types copy what Unity serializes; the stand-ins' own types (this assembly) copy all their state but delegates.
        private static FieldInfo[] CopiedFields(Type type)
        {
            if (copied.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool all = t.Assembly == engine;
                foreach (var f in t.GetFields(Fields))
                    if (all ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerialized(f))
                        list.Add(f);
            }
            return copied[type] = list.ToArray();
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(src.GetType()))
            {
                var v = Copy(f.GetValue(src), map);
                if (v != Skip)
                    f.SetValue(dst, v);
            }
        }

        // Unity's serializer never leaves a serialized array, list or [Serializable] object null on a new component (the game's fields; the stand-ins initialise their own).
        internal static void InitSerialized(object c)
        {
            foreach (var f in CopiedFields(c.GetType()))
                if (f.DeclaringType.Assembly != engine && f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType, true));
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);
        }

        private static bool Serializable(Type t)
        {
            // Jagged arrays and lists of lists pass this check, but Unity's serializer skips
            // fields of those types.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer)
                return false;
            if (t.Assembly == engine)
                return true;
            return t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object Copy(object v, Dictionary<object, object> map)
        {
            // A null field stays null in the copy. Unity's serializer would give a serialized
            // [Serializable] class, array or list field a new instance or an empty collection.
            if (v == null)
                return null;
            if (v is Object o)
                return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            // A struct is copied as it stands. Any list, array or plain object inside it stays
            // shared with the original, and any object reference inside it is not remapped to the
            // clone. Unity copies and remaps those too.
            if (t.IsValueType || v is string)
                return v;
            // Unity copies a shared plain object once for each field that holds it, unless
            // [SerializeReference] is used. This map keeps such sharing, and any cycles, in the
            // copy.
            if (map.TryGetValue(v, out var done))
                return done;
            if (v is Array a)
            {
                var c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++)
                {
                    var e = Copy(a.GetValue(i), map);
                    c.SetValue(e == Skip ? null : e, i);
                }
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var c = (IList)Activator.CreateInstance(t);
                map[v] = c;
                foreach (var item in (IList)v)
                {
                    var e = Copy(item, map);
                    c.Add(e == Skip ? null : e);
                }
                return c;
            }
            if (!Serializable(t))
                return Skip;
            var n = New(t);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
