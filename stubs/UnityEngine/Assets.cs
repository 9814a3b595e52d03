// Stand-in for the Unity engine's assets (Sprite, Texture2D, AudioClip, TextAsset)
// and Resources.Load: text assets are read from Resources/<path>.json or .txt beside the program;
// a prefab path gives the prefab the host built under it; any other asset is blank.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>
        /// Every clip reports a length of one second here, whereas Unity gives the clip's real
        /// duration.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = "";
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    var file = Path.Combine(Folder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset)) return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Engine.Prefab(path);
                if (prefab == null) return null;
                return type == typeof(GameObject) || type == typeof(Object) ? (Object)prefab : prefab.GetComponent(type);
            }
            if (type.IsAbstract) return null;
            // Any other type gives a blank object named after the path, even when no asset exists
            // there, whereas Unity's Resources.Load returns null for a missing asset.
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }
    }
}
