// Stand-in for the Unity engine (UnityEngine): Material, a shader and its properties by name (held, drawn by nothing)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private List<string> keywords = new List<string>();

        public Shader shader;
        public int renderQueue = 2000;

        public Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
            keywords = new List<string>(source.keywords);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public string[] shaderKeywords { get => keywords.ToArray(); set => keywords = new List<string>(value); }

        public bool HasProperty(string name) => true;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetInt(string name, int value) => floats[name] = value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color v) ? v : Color.white;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : Vector4.zero;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture v) ? v : null;
        public void EnableKeyword(string k) { if (!keywords.Contains(k)) keywords.Add(k); }
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
    }
}
