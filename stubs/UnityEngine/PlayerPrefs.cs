// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.json (read at first use, written by Save and at exit)
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> data;
        private static string file;
        private static bool dirty, hooked;

        private static string CurrentFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>
        /// Unity's store does not follow persistentDataPath, but here a change of that path drops
        /// the values, writing unsaved ones first through Forget, and then reads them again from
        /// the file in the new folder.
        /// </summary>
        private static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && file != CurrentFile)
                    Forget();
                if (data == null)
                    Load();
                return data;
            }
        }

        private static void Load()
        {
            data = new Dictionary<string, object>();
            file = CurrentFile;
            dirty = false;
            if (!hooked)
            {
                hooked = true;
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Forget(true);
            }
            if (!File.Exists(file))
                return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind == JsonValueKind.String)
                        data[p.Name] = p.Value.GetString();
                    else if (p.Value.TryGetProperty("int", out var i))
                        data[p.Name] = i.GetInt32();
                    else if (p.Value.TryGetProperty("float", out var f))
                        data[p.Name] = f.GetSingle();
                }
            }
        }

        public static bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Data[key] = value;
            dirty = true;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static void Save()
        {
            if (data == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var p in data)
                {
                    if (p.Value is string s)
                    {
                        w.WriteString(p.Key, s);
                        continue;
                    }
                    w.WriteStartObject(p.Key);
                    if (p.Value is int i)
                        w.WriteNumber("int", i);
                    else
                        w.WriteNumber("float", (float)p.Value);
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            dirty = false;
        }

        // At Reset and at exit: unsaved changes are written (as Unity does on quit; at Reset only if the folder still exists), then read again at next use.
        internal static void Forget(bool atExit = false)
        {
            if (data != null && dirty && (atExit || Directory.Exists(Path.GetDirectoryName(file))))
                Save();
            data = null;
        }
    }
}
