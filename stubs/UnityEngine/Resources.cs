// Stand-in for the Unity engine's Resources folder. The host adds the assets (prefabs it builds in
// code) with Resources.Add; text files come from Resources/<path>.txt beside the assembly; any
// other path gives a blank placeholder, as missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset under a path. A GameObject becomes a prefab: out of the scene, it gets no messages.</summary>
        public static void Add(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                go.transform.Descendants(all);
                foreach (GameObject g in all) g.asset = true;
            }
            assets[path] = asset;
        }

        public static Object Load(string path) { return Load(path, null); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (assets.TryGetValue(path, out found) && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(found)))
                return found;
            string file = Path.Combine(Path.GetDirectoryName(typeof(Resources).Assembly.Location), "Resources", path + ".txt");
            if ((systemTypeInstance == null || systemTypeInstance == typeof(TextAsset)) && File.Exists(file))
                return Keep(path, new TextAsset(File.ReadAllText(file)) { name = LastPart(path) });
            Type type = systemTypeInstance;
            if (type == null)
                type = path.StartsWith("Sounds/") ? typeof(AudioClip) : path.StartsWith("Menu/") ? typeof(Texture) : typeof(GameObject);
            if (type == typeof(GameObject))
            {
                GameObject blank = new GameObject(LastPart(path));
                Add(path, blank);
                return blank;
            }
            Object placeholder = type == typeof(AudioClip) ? new AudioClip(LastPart(path), 1f) : (Object)Activator.CreateInstance(type, true);
            placeholder.name = LastPart(path);
            return Keep(path, placeholder);
        }

        public static void UnloadUnusedAssets() { }

        static Object Keep(string path, Object asset)
        {
            assets[path] = asset;
            return asset;
        }

        static string LastPart(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        internal static void Reset() { assets.Clear(); }
    }
}
