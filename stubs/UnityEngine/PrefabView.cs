// Stand-in for the Unity engine (UnityEngine): the prefab view reader, a JSON GameObject tree under Resources built into a hidden prefab
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabView
    {
        internal static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        private const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static Dictionary<string, Type> types;
        private static int assemblyCount;

        internal static Type FindType(string name)
        {
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (types == null || asms.Length != assemblyCount)
            {
                assemblyCount = asms.Length;
                types = new Dictionary<string, Type>();
                var engine = typeof(Object).Assembly;
                foreach (var asm in asms.OrderBy(a => a.GetName().Name == "Game" ? 0 : a == engine ? 1 : 2))
                {
                    if (asm != engine && !asm.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name))
                        continue;
                    Type[] all;
                    try
                    {
                        all = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in all)
                    {
                        if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t.ContainsGenericParameters)
                            continue;
                        types[t.FullName] = t;
                        types.TryAdd(t.Name, t);
                    }
                }
            }
            return types.TryGetValue(name, out var found) ? found : null;
        }

        internal static GameObject Load(string file, string name, Action<GameObject> built)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), Options))
            {
                var pending = new List<(Component, JsonElement)>();
                var root = Build(doc.RootElement, null, pending, file);
                root.name = name;
                built(root);
                foreach (var (c, fields) in pending)
                    Assign(c, fields, root, file);
                return root;
            }
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending, string file)
        {
            var g = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            if (e.TryGetProperty("tag", out var tag))
                g.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer))
                g.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : Math.Max(0, LayerMask.NameToLayer(layer.GetString()));
            if (e.TryGetProperty("active", out var active))
                g.activeFlag = active.GetBoolean();
            var t = g.transform;
            if (e.TryGetProperty("position", out var p))
                t.lp = (Vector3)Convert(p, typeof(Vector3), null, file);
            if (e.TryGetProperty("euler", out var r))
                t.lr = (Quaternion)Convert(r, typeof(Quaternion), null, file);
            if (e.TryGetProperty("scale", out var s))
                t.ls = (Vector3)Convert(s, typeof(Vector3), null, file);
            t.Link(parent);
            if (e.TryGetProperty("components", out var comps))
            {
                var claimed = new HashSet<Component>();
                foreach (var ce in comps.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    var type = FindType(typeName);
                    if (type == null)
                    {
                        Debug.LogWarning("view " + file + ": no component type " + typeName);
                        continue;
                    }
                    var c = type == typeof(Transform) ? t : g.components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? g.AddComponent(type);
                    claimed.Add(c);
                    if (ce.TryGetProperty("fields", out var fields))
                        pending.Add((c, fields));
                }
            }
            if (e.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray())
                    Build(ch, t, pending, file);
            return g;
        }

        private static void Assign(object target, JsonElement fields, GameObject root, string file)
        {
            foreach (var p in fields.EnumerateObject())
            {
                FieldInfo field = null;
                PropertyInfo prop = null;
                for (var t = target.GetType(); t != null && field == null && prop == null; t = t.BaseType)
                {
                    // Unity's serializer fills only public or [SerializeField] fields. This loop,
                    // walking up the base types, accepts any instance field, private ones
                    // included, and otherwise any writable property with the JSON key's name.
                    field = t.GetField(p.Name, Members);
                    prop = field == null ? t.GetProperties(Members).FirstOrDefault(x => x.Name == p.Name && x.CanWrite) : null;
                }
                if (field == null && prop == null)
                {
                    Debug.LogWarning("view " + file + ": " + target.GetType().Name + " has no field " + p.Name);
                    continue;
                }
                try
                {
                    var v = Convert(p.Value, field?.FieldType ?? prop.PropertyType, root, file);
                    if (field != null)
                        field.SetValue(target, v);
                    else
                        prop.SetValue(target, v);
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("view " + file + ": " + target.GetType().Name + "." + p.Name + ": " + ex.Message);
                }
            }
        }

        private static object Convert(JsonElement v, Type t, GameObject root, string file)
        {
            switch (v.ValueKind)
            {
                // A JSON null stays null here even for a field of a plain serializable class,
                // where Unity's serializer would put a new default instance.
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return v.GetBoolean();
                case JsonValueKind.String:
                    if (t.IsEnum)
                        return Enum.Parse(t, v.GetString(), true);
                    return t == typeof(string) || t == typeof(object) ? v.GetString() : System.Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    if (t.IsEnum)
                        return Enum.ToObject(t, v.GetInt64());
                    return System.Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                if (v.TryGetProperty("ref", out var rf))
                    return Ref(rf.GetString(), t, root, file);
                if (v.TryGetProperty("res", out var res))
                    return Resources.Load(res.GetString(), t);
                var o = t.IsValueType ? Activator.CreateInstance(t) : Cloner.New(t);
                Assign(o, v, root, file);
                return o;
            }
            var items = v.EnumerateArray().ToArray();
            if (t.IsArray)
            {
                var a = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    a.SetValue(Convert(items[i], t.GetElementType(), root, file), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var item in items)
                    l.Add(Convert(item, t.GetGenericArguments()[0], root, file));
                return l;
            }
            var nums = items.Select(x => x.GetDouble()).ToArray();
            if (t == typeof(Quaternion))
                return nums.Length == 4 ? new Quaternion((float)nums[0], (float)nums[1], (float)nums[2], (float)nums[3]) : Quaternion.Euler((float)nums[0], (float)nums[1], (float)nums[2]);
            foreach (var ctor in t.GetConstructors())
            {
                var ps = ctor.GetParameters();
                if (ps.Length == nums.Length && ps.All(x => x.ParameterType.IsPrimitive))
                    return ctor.Invoke(ps.Select((x, i) => System.Convert.ChangeType(nums[i], x.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            throw new FormatException("cannot read " + v.GetRawText() + " as " + t.Name);
        }

        private static object Ref(string path, Type t, GameObject root, string file)
        {
            var target = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (target is null)
            {
                Debug.LogWarning("view " + file + ": no child " + path);
                return null;
            }
            if (t == typeof(GameObject) || t == typeof(Object) || t == typeof(object))
                return target.go;
            return t == typeof(Transform) ? target : target.go.GetComponent(t);
        }
    }
}
