using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// A list of decor pieces, read from a JSON array of objects { name, distance, position,
    /// rotaion, scale } whose vectors are [x, y, z].
    /// </summary>
    [Serializable]
    public class DecorMap
    {
        public List<DecorInfo> list = new List<DecorInfo>();

        /// <summary>
        /// The maps of a JSON array of maps in the TextAsset at path, or of its member key.
        /// </summary>
        public static List<DecorMap> Load(string path, string key = null)
        {
            JsonData data = JsonMapper.ToObject(Resources.Load<TextAsset>(path).text);
            if (key != null)
            {
                data = data[key];
            }
            List<DecorMap> maps = new List<DecorMap>();
            for (int i = 0; i < data.Count; i++)
            {
                DecorMap map = new DecorMap();
                for (int j = 0; j < data[i].Count; j++)
                {
                    JsonData d = data[i][j];
                    DecorInfo info = new DecorInfo();
                    info.name = d["name"].ToString();
                    info.distance = d.Keys.Contains("distance") ? Number(d["distance"]) : 0f;
                    info.position = Vector(d, "position", Vector3.zero);
                    info.rotaion = Vector(d, "rotaion", Vector3.zero);
                    info.scale = Vector(d, "scale", Vector3.one);
                    map.list.Add(info);
                }
                maps.Add(map);
            }
            return maps;
        }

        private static Vector3 Vector(JsonData d, string key, Vector3 absent)
        {
            if (!d.Keys.Contains(key))
            {
                return absent;
            }
            JsonData v = d[key];
            return new Vector3(Number(v[0]), Number(v[1]), Number(v[2]));
        }

        private static float Number(JsonData n)
        {
            return n.IsDouble ? (float)(double)n : n.IsLong ? (long)n : (int)n;
        }
    }
}
