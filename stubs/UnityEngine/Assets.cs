// Stand-in for the Unity engine (UnityEngine): assets (Material, textures, audio clips); nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }

        public Texture mainTexture { get; set; }
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out var c) ? c : default(Color);
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped, unlike Unity, where they set the texture's size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class AudioClip : Object { }
}
