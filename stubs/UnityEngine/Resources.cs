// Stand-in for the engine's Resources (UnityEngine): registered prefabs, text files, blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Where text assets are read from.
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Guards everything below: TableMgr loads text on a worker thread.
        static readonly object sync = new object();
        static Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static List<string> prefabPaths = new List<string>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        // Text assets and placeholders, by type and path.
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The prefab is built on its first Load, in asset mode (stand-in only).
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            lock (sync)
            {
                if (!builders.ContainsKey(path)) prefabPaths.Add(path);
                builders[path] = build;
                prefabs.Remove(path);
            }
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            lock (sync)
            {
                GameObject prefab = Prefab(path);
                if (!ReferenceEquals(prefab, null))
                {
                    if (typeof(Component).IsAssignableFrom(typeof(T))) return prefab.GetComponent<T>();
                    return prefab as T;
                }

                string key = typeof(T).FullName + ":" + path;
                Object asset;
                if (loaded.TryGetValue(key, out asset)) return (T)asset;

                string lastPart = path.Substring(path.LastIndexOf('/') + 1);
                if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
                {
                    string file = FindFile(path);
                    if (file != null) asset = new TextAsset(File.ReadAllText(file));
                }
                else if (typeof(T) == typeof(GameObject))
                {
                    // A path with no asset still gives a new blank GameObject here, where the
                    // engine's Load returns null.
                    Engine.assetMode++;
                    try
                    {
                        asset = new GameObject();
                    }
                    finally
                    {
                        Engine.assetMode--;
                    }
                }
                else if (!typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
                {
                    // Other missing assets of a concrete type that is not a Component are likewise
                    // made fresh instead of giving null.
                    asset = Activator.CreateInstance<T>();
                }
                if (ReferenceEquals(asset, null)) return null;
                asset.name = lastPart;
                loaded[key] = asset;
                return (T)asset;
            }
        }

        // Every registered prefab under path + "/", in registration order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            lock (sync)
            {
                foreach (string prefabPath in prefabPaths.ToArray())
                {
                    // Only registered prefabs are matched; text files in the folder are not
                    // returned, as the engine would return them.
                    if (!prefabPath.StartsWith(path + "/")) continue;
                    T asset = Load<T>(prefabPath);
                    if (!ReferenceEquals(asset, null)) list.Add(asset);
                }
            }
            return list.ToArray();
        }

        // Forgets a text asset or placeholder; the next Load makes a new one.
        public static void UnloadAsset(Object assetToUnload)
        {
            lock (sync)
            {
                foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
                {
                    if (ReferenceEquals(pair.Value, assetToUnload)) loaded.Remove(pair.Key);
                }
            }
        }

        static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            Func<GameObject> build;
            if (!builders.TryGetValue(path, out build)) return null;
            Engine.assetMode++;
            try
            {
                prefab = build();
            }
            finally
            {
                Engine.assetMode--;
            }
            prefabs[path] = prefab;
            return prefab;
        }

        // The first file named like the path's last part, with any extension.
        static string FindFile(string path)
        {
            string directory = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(directory)) return null;
            string fileName = Path.GetFileName(path);
            string[] files = Directory.GetFiles(directory);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) == fileName) return file;
            }
            return null;
        }
    }
}
