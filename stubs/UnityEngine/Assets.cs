// Stand-in for Unity's assets and Resources: TextAsset reads the data files under Resources/;
// every other asset (Sprite, Texture2D, AnimationClip, Material, a prefab GameObject) is a blank
// placeholder with the asked name, since the art is not here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; } = string.Empty;
    }

    public enum TextureFormat { Alpha8 = 1, RGBA32 = 4 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        // A blank texture stands for an image that isn't here: transparent, of a plain atlas size.
        internal const int BlankSize = 512;
        byte[] m_Data;

        public Texture2D() : this(BlankSize, BlankSize) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
        }

        public TextureFormat format { get; private set; }
        int Bpp { get { return format == TextureFormat.Alpha8 ? 1 : 4; } }

        public byte[] GetRawTextureData() { return (byte[])Data.Clone(); }
        byte[] Data { get { return m_Data ?? (m_Data = new byte[width * height * Bpp]); } }
        public void LoadRawTextureData(byte[] data) { Array.Copy(data, Data, Math.Min(data.Length, Data.Length)); }
        public Color GetPixel(int x, int y)
        {
            // Off the texture this gives clear; Unity clamps or repeats coordinates by wrap mode.
            if (x < 0 || y < 0 || x >= width || y >= height) return Color.clear;
            int i = (y * width + x) * Bpp;
            if (Bpp == 1) return new Color(1, 1, 1, Data[i] / 255f);
            return new Color(Data[i] / 255f, Data[i + 1] / 255f, Data[i + 2] / 255f, Data[i + 3] / 255f);
        }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        Texture2D m_Texture;
        public Texture2D texture { get { return m_Texture ?? (m_Texture = Resources.BlankAtlas); } }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { m_Texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
        }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader;
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
    }

    public class AnimationClip : Object
    {
        // a blank clip has no keys: it ends as soon as it starts
        public float length;
        // what the art's clip calls on its object as it plays (Animation sends each when its time is passed)
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return m_Events.ToArray(); } }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static Texture2D s_BlankAtlas;
        internal static Texture2D BlankAtlas { get { return s_BlankAtlas ?? (s_BlankAtlas = new Texture2D { name = "blank" }); } }

        // Where the data files are: Resources/ beside the program.
        internal static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // Untyped: the type the game's folder names for it (…/AnimationClip/…, …Sprite/…), else a prefab.
        public static Object Load(string path)
        {
            string[] parts = path.Split('/');
            string folder = parts.Length > 1 ? parts[parts.Length - 2] : string.Empty;
            Type t = folder == "AnimationClip" ? typeof(AnimationClip) : folder.EndsWith("Sprite") ? typeof(Sprite) : typeof(GameObject);
            return Load(path, t);
        }

        /// <summary>
        /// Missing assets other than text give a blank here; Unity's Resources.Load returns null.
        /// </summary>
        static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object o;
            if (type == typeof(TextAsset))
            {
                o = null;
                foreach (string ext in new[] { ".txt", ".csv", ".json", ".bytes" })
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) { o = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) }; break; }
                }
                if (o == null) return null;
            }
            else o = type == typeof(GameObject) ? Engine.LoadPrefab(path) : Engine.BlankAsset(type, Path.GetFileName(path));
            return s_Cache[key] = o;
        }

        // LoadAll of an atlas or folder: enough blanks for the indexes the game uses.
        internal const int BlankCount = 400;
        /// <summary>
        /// Always 400 items here; Unity returns only what the folder holds, an empty array when
        /// nothing.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T[] all = new T[BlankCount];
            for (int i = 0; i < all.Length; i++) all[i] = Load<T>(path + "/" + Path.GetFileName(path) + "_" + i);
            return all;
        }

        internal static void Clear() { s_Cache.Clear(); s_BlankAtlas = null; }
    }
}
