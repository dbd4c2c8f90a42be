// Stand-in for the game engine's art assets (textures, materials, meshes, sounds, fonts, shaders, text): plain holders, no pixels or samples.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal static class Assets
    {
        /// <summary>A blank asset of an art type, named; null for types that are not art.</summary>
        internal static Object Blank(Type type, string name)
        {
            if (!Serialization.IsEngineType(type) || type.IsAbstract || type == typeof(Object) || type == typeof(GameObject)
                || typeof(Component).IsAssignableFrom(type) || type == typeof(TextAsset) || type == typeof(AssetBundle))
            {
                return null;
            }
            Object asset = (Object)Serialization.New(type);
            asset.name = name;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            _bytes = bytes;
        }

        public string text => Encoding.UTF8.GetString(_bytes);
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        /// <summary>No pixels are kept, so the size is not either.</summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
        }

        /// <summary>There is no screen to read; the texture stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name; every name exists here, as a blank.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                _shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors;
        private readonly Dictionary<string, Vector2> _offsets;

        internal Material()
        {
            _colors = new Dictionary<string, Color>();
            _offsets = new Dictionary<string, Vector2>();
        }

        private Material(Material source)
        {
            name = source.name + "(Clone)";
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            _colors = new Dictionary<string, Color>(source._colors);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        /// <summary>A copy with its own properties, as Instantiate and Renderer.material make.</summary>
        internal override Object CloneAsset() => new Material(this);

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return _colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color)
        {
            _colors[propertyName] = color;
        }

        private Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return _offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            _offsets[propertyName] = offset;
        }
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank clip has no samples, so 0 (a test may set it).</summary>
        public float length { get; set; }
    }

    public class Font : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>A bundle is a folder of files, loaded as Resources.Load loads them.</summary>
    public class AssetBundle : Object
    {
        private readonly string _folder;
        private readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        internal AssetBundle(string folder, string name)
        {
            _folder = folder;
            this.name = name;
        }

        /// <summary>The file named after the bundle, else the first file.</summary>
        public Object mainAsset
        {
            get
            {
                Object asset = Resources.FromFile(_folder, name, typeof(Object));
                if (asset == null)
                {
                    string[] files = Directory.GetFiles(_folder);
                    Array.Sort(files, StringComparer.Ordinal);
                    if (files.Length > 0)
                    {
                        asset = Resources.FromFile(_folder, Path.GetFileNameWithoutExtension(files[0]), typeof(Object));
                    }
                }
                return asset;
            }
        }

        /// <summary>An asset by its name (the last part of its path in the bundle), the same object each time.</summary>
        public Object Load(string name, Type type)
        {
            Object asset;
            if (!_loaded.TryGetValue((name, type), out asset))
            {
                asset = Resources.FromFile(_folder, Path.GetFileName(name), type);
                _loaded[(name, type)] = asset;
            }
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
