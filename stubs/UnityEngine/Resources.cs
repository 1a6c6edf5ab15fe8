// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity engine, absent here): Load<GameObject> reads
// the prefab Resources/<path>.json beside the running assembly (format in Prefab.cs), Load<TextAsset> the file
// Resources/<path>.* as bytes; a missing prefab or text gives null. Art (Sprite, AudioClip, Texture2D, ...) is never
// present here: it loads as a blank placeholder. Loaded assets are cached, as Unity returns the same asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        internal static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset)) return asset;
            asset = Read(path, type);
            if ((object)asset != null) cache[key] = asset;
            return asset;
        }

        private static Object Read(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                string file = Path.Combine(Root, path + ".json");
                if (!File.Exists(file)) return null;
                return Prefab.Read(file);
            }
            if (type == typeof(TextAsset))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                if (!Directory.Exists(dir)) return null;
                string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
                if (files.Length == 0) return null;
                Array.Sort(files, StringComparer.Ordinal);
                return new TextAsset(File.ReadAllBytes(files[0])) { name = Path.GetFileName(path) };
            }
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }

        internal static void Reset()
        {
            cache.Clear();
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }
    }
}
