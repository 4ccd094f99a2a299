// Stand-in for the Unity engine (UnityEngine): Resources (texts, prefab views and art placeholders under Resources.Root) and TextAsset
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text => new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF');
    }

    public static class Resources
    {
        private static readonly string[] textExtensions = { ".json", ".txt", ".bytes" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            string view = Path.Combine(Root, path + ".json");
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && (cache.ContainsKey("view:" + path) || (!cache.ContainsKey("text:" + path) && IsView(view)))))
            {
                var go = Cached("view:" + path, () => File.Exists(view) ? PrefabView.Load(view, Path.GetFileName(path), o => cache["view:" + path] = o) : null) as GameObject;
                return go is null || type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                return Cached("text:" + path, () =>
                {
                    foreach (var ext in textExtensions)
                    {
                        string file = Path.Combine(Root, path + ext);
                        if (File.Exists(file))
                            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                    }
                    return null;
                });
            }
            return Cached(type.FullName + ":" + path, () => Placeholder(type, path));
        }

        /// <summary>
        /// Loads at once, during this call, unlike Unity, where the request finishes over later
        /// frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest { asset = Load(path) };
        }

        private static Object Cached(string key, Func<Object> load)
        {
            if (!cache.TryGetValue(key, out var o))
            {
                o = load();
                if (o is not null)
                    cache[key] = o;
            }
            return o;
        }

        private static bool IsView(string file)
        {
            if (!File.Exists(file))
                return false;
            try
            {
                using (var doc = JsonDocument.Parse(File.ReadAllText(file), PrefabView.Options))
                    return doc.RootElement.ValueKind == JsonValueKind.Object && (doc.RootElement.TryGetProperty("components", out _) || doc.RootElement.TryGetProperty("children", out _));
            }
            catch (JsonException)
            {
                return false;
            }
        }

        // Art has no files here: a blank object of the requested type, named after its path.
        private static Object Placeholder(Type type, string path)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
                return null;
            var ctors = type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            Array.Sort(ctors, (a, b) => a.GetParameters().Length - b.GetParameters().Length);
            foreach (var ctor in ctors)
            {
                try
                {
                    var ps = ctor.GetParameters();
                    var args = Array.ConvertAll(ps, p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
                    var o = (Object)ctor.Invoke(args);
                    o.name = path;
                    return o;
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        internal static void Clear()
        {
            foreach (var o in cache.Values)
            {
                if (o is GameObject g)
                    EngineHost.Silence(g);
                else
                    o.destroyed = true;
            }
            cache.Clear();
        }
    }
}
