// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// Resources reads the files copied beside the program into Resources/ (text, images, sounds)
// and gives the prefabs a host registered (EngineHost.RegisterPrefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] texts = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
        static readonly string[] sounds = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

        internal static string Norm(string path) => (path ?? "").Replace('\\', '/').Trim('/');

        static string Dir(string rel)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var part in rel.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.Ordinal)
                    .FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return Directory.Exists(dir) ? dir : null;
        }

        static Object Asset(string file)
        {
            if (cache.TryGetValue(file, out var a)) return a;
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            if (texts.Contains(ext)) a = new TextAsset(File.ReadAllText(file), name);
            else if (images.Contains(ext)) a = new Sprite(name);
            else if (sounds.Contains(ext)) a = new AudioClip(name);
            return cache[file] = a;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var p = Norm(path);
            if (EngineHost.prefabs.TryGetValue(p, out var prefab) && systemTypeInstance.IsInstanceOfType(prefab) && !prefab.destroyed) return prefab;
            int slash = p.LastIndexOf('/');
            var dir = Dir(slash < 0 ? "" : p.Substring(0, slash));
            if (dir == null) return null;
            var name = p.Substring(slash + 1);
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
                .Select(Asset).FirstOrDefault(systemTypeInstance.IsInstanceOfType);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var p = Norm(path);
            var found = EngineHost.prefabs.Where(kv => p == "" || kv.Key.StartsWith(p + "/", StringComparison.OrdinalIgnoreCase))
                .OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value).OfType<T>().ToList();
            var dir = Dir(p);
            if (dir != null)
                found.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(Asset).OfType<T>());
            return found.ToArray();
        }
    }
}
