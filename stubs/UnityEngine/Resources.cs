// Stand-in for the game engine's Resources: files from EngineLoop.ResourcesPath, else blank prefabs or blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Load(path) returns, in this order: a file at the path (any extension; text files as TextAsset, images as
    /// Texture2D, sounds as AudioClip, fonts as Font, ".prefab" files as prefabs: see PrefabFile); a blank prefab named after the path's
    /// last part carrying the game's component class of that name where one exists (a bare blank prefab where none does);
    /// a blank asset of the requested art type.
    /// Results are kept, so the same path gives the same object.
    /// </summary>
    public static class Resources
    {
        private static readonly string[] TextExtensions = { "", ".txt", ".json", ".bytes", ".csv", ".xml" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        private static readonly string[] SoundExtensions = { ".wav", ".ogg", ".mp3", ".aif" };
        private static readonly string[] FontExtensions = { ".ttf", ".otf" };
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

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
            var key = (path, systemTypeInstance);
            Object asset;
            if (_loaded.TryGetValue(key, out asset) && asset)
            {
                return asset;
            }
            asset = FromFile(EngineLoop.ResourcesPath, path, systemTypeInstance) ?? Blank(path, systemTypeInstance);
            if (asset != null)
            {
                _loaded[key] = asset;
            }
            return asset;
        }

        /// <summary>Nothing is held that the game no longer uses; loaded assets stay cached.</summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static void Clear()
        {
            _loaded.Clear();
            _prefabs.Clear();
        }

        /// <summary>The file "root/path.*" as an asset of that type, or null.</summary>
        internal static Object FromFile(string root, string path, Type type)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(file) != name && Path.GetFileName(file) != name)
                {
                    continue;
                }
                string ext = Path.GetExtension(file).ToLowerInvariant();
                Object asset = null;
                if (TextExtensions.Contains(ext))
                {
                    asset = new TextAsset(name, File.ReadAllBytes(file));
                }
                else if (ImageExtensions.Contains(ext))
                {
                    asset = Assets.Blank(typeof(Texture2D), name);
                }
                else if (SoundExtensions.Contains(ext))
                {
                    asset = Assets.Blank(typeof(AudioClip), name);
                }
                else if (FontExtensions.Contains(ext))
                {
                    asset = Assets.Blank(typeof(Font), name);
                }
                else if (ext == ".prefab")
                {
                    GameObject prefab = PrefabFile.Read(name, File.ReadAllText(file));
                    asset = type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
                }
                if (asset != null && type.IsAssignableFrom(asset.GetType()))
                {
                    return asset;
                }
            }
            return null;
        }

        private static Object Blank(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab;
                if (!_prefabs.TryGetValue(path, out prefab) || !prefab)
                {
                    Type component = ComponentNamed(name);
                    // A script that loads the prefab named after its own class (a dialog, its view) gets the view, not itself.
                    if (component != null && Lifecycle.IsCalling(component))
                    {
                        component = null;
                    }
                    if (component == null && type != typeof(Object) && type != typeof(GameObject))
                    {
                        return null;
                    }
                    prefab = Blanks.Prefab(name, component);
                    prefab._bare = component == null;
                    _prefabs[path] = prefab;
                }
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            return Assets.Blank(type, name);
        }

        /// <summary>The game's component class of that name, looked up across the loaded assemblies.</summary>
        internal static Type ComponentNamed(string name)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type t in types)
                {
                    if (t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
