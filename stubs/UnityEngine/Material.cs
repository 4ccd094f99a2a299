// Stand-in for the Unity engine (UnityEngine): Material, a shader and its properties by name (held, drawn by nothing)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader;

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
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color v) ? v : Color.white;
    }
}
