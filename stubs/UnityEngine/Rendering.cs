// Stand-in for the Unity engine (UnityEngine): not Unity's code; only what the game calls.
// Nothing is drawn: cameras, canvases, renderers, meshes and textures hold the state the game sets and reads.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A perspective camera (60° vertical field of view) over the Screen.</summary>
    public sealed class Camera : Behaviour
    {
        private const double FieldOfView = 60.0;

        public Color backgroundColor { get; set; }

        /// <summary>The first enabled camera tagged MainCamera, else the first camera.</summary>
        public static Camera main
        {
            get
            {
                var cameras = FindObjectsOfType<Camera>();
                return cameras.FirstOrDefault(c => c.enabled && c.tag == "MainCamera") ?? cameras.FirstOrDefault();
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.InverseTransformPoint(position);
            float halfHeight = (float)Math.Tan(FieldOfView * Math.PI / 360.0) * p.z;
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3(halfWidth == 0f ? 0.5f : 0.5f + p.x / (2f * halfWidth), halfHeight == 0f ? 0.5f : 0.5f + p.y / (2f * halfHeight), p.z);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public bool receiveShadows { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";

        [Obsolete("Property castShadows has been deprecated. Use shadowCastingMode instead.")]
        public bool castShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        /// <summary>A hint for the GPU upload; nothing to do without a renderer.</summary>
        public void MarkDynamic()
        {
        }

        /// <summary>Bounds and normals are only used for drawing, which the stand-in does not do.</summary>
        public void RecalculateBounds()
        {
        }

        public void RecalculateNormals()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Material : Object
    {
        public Material(Material source)
        {
            name = source.name;
        }

        internal Material()
        {
        }
    }

    public enum TextureFormat
    {
        DXT1 = 10
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }

        protected Texture()
        {
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The pixels are not kept, so their format and mipmaps make no difference.</summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        internal Texture2D() : this(4, 4)
        {
        }

        /// <summary>Takes the size of PNG or JPEG data (the pixels are not decoded: nothing is drawn).</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
                return false;
            if (data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            // JPEG: walk the segments to the start-of-frame marker (C0..CF except C4, C8, CC), which holds the size.
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length && data[i] == 0xFF; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        /// <summary>Named after the texture; nothing is drawn, so the rest is not kept.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Font : Object
    {
    }
}
