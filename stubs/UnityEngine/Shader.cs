// Stand-in for the Unity engine: Shader (a name; Find gives one for any name)
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            if (!found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }
    }
}
