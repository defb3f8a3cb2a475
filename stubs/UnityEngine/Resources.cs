// Stand-in for Unity's Resources and its asset types (TextAsset, Sprite, AudioClip): registered assets, JSON/text files, blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();

        public static void RegisterResource(string path, Object asset)
        {
            s_Resources[path] = asset;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            if (Engine.s_Resources.TryGetValue(path, out Object asset))
            {
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                    return go.GetComponent(type);
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file + ".json"))
            {
                // ScriptableObject.CreateInstance would call Awake/OnEnable before the fill
                var so = (ScriptableObject)Activator.CreateInstance(type, true);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), so);
                Engine.Call(so, "Awake");
                Engine.Call(so, "OnEnable");
                return so;
            }
            if (type == typeof(TextAsset))
            {
                string text = File.Exists(file + ".txt") ? file + ".txt" : File.Exists(file + ".json") ? file + ".json" : null;
                return text == null ? null : new TextAsset { name = name, text = File.ReadAllText(text) };
            }
            // Clips and sprites come back blank for any path, even one with no asset behind it,
            // while Unity returns null for a missing path.
            if (type == typeof(AudioClip))
                return new AudioClip { name = name };
            if (type == typeof(Sprite))
                return new Sprite { name = name };
            return null;
        }

        /// <summary>
        /// The asset is loaded at once, so it is already set before any yield, while Unity fills it
        /// only when the operation finishes.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; }

        public ResourceRequest(Object asset)
        {
            this.asset = asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }
}
