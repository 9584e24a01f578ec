// Stand-in for the Unity engine: Material (a shader and named colour and float properties)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Renderer instanceOf;

        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // True only once a value has been set here, while Unity answers from the properties
            // the shader declares.
            return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        internal override Object CloneAsset()
        {
            return new Material(this);
        }
    }
}
