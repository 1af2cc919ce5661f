// Stand-in for the Unity engine: renderers, sprites, textures, materials and shaders. They keep their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !m_ownMaterial) { sharedMaterial = new Material(sharedMaterial); m_ownMaterial = true; }
                return sharedMaterial ?? (sharedMaterial = new Material((Shader)null));
            }
            set { sharedMaterial = value; m_ownMaterial = false; }
        }
        [NonSerialized] bool m_ownMaterial;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color = Color.white;
        /// <summary>
        /// The size ignores rotation, whereas Unity's renderer bounds enclose the rotated sprite.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(b.size, s);
                return new Bounds(transform.TransformPoint(b.center), new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y), 0f));
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class Sprite : Object
    {
        Rect rect = new Rect(0, 0, 100, 100);
        Vector2 pivot = new Vector2(50, 50);
        float pixelsPerUnit = 100f;
        public Rect textureRect { get { return rect; } }
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width, rect.height, 0) / pixelsPerUnit;
                return new Bounds(new Vector3(rect.width / 2 - pivot.x, rect.height / 2 - pivot.y, 0) / pixelsPerUnit, size);
            }
        }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public sealed class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        /// <summary>Reads the size of a PNG (its IHDR); no pixels are decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes here, whereas Unity's LoadImage also accepts JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Every name gives a new Shader here, whereas Unity's Shader.Find gives null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// The shader argument is ignored here, whereas a Unity Material keeps it as its shader.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source)
        {
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            floats = new Dictionary<string, float>(source.floats);
            name = source.name;
        }
        internal Material() { }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }
}
