// Part of the stand-in for the Unity engine: renderers, materials, textures and shaders (no drawing).
namespace UnityEngine
{
    public class Shader : Object { }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public static Texture2D whiteTexture { get { return white ?? (white = new Texture2D(4, 4) { name = "white" }); } }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool instanced;

        // Nothing is lit, so the light probe settings are not kept.
        public bool useLightProbes { set { } }
        public Transform lightProbeAnchor { set { } }

        // Every placeholder mesh is the unit cube around the renderer's origin; bounds is its world box.
        public Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? 0.5f : -0.5f, (i & 2) != 0 ? 0.5f : -0.5f, (i & 4) != 0 ? 0.5f : -0.5f)));
                return b;
            }
        }

        // Like Unity, the first read makes this renderer its own copies; the array is a fresh one each time.
        public Material[] materials
        {
            get
            {
                if (mats.Length == 0) mats = new Material[] { new Material((Shader)null) };
                if (!instanced)
                {
                    var copies = new Material[mats.Length];
                    for (int i = 0; i < mats.Length; i++)
                        if (mats[i] != null) copies[i] = new Material(mats[i]);
                    mats = copies;
                    instanced = true;
                }
                return (Material[])mats.Clone();
            }
            set { mats = value != null ? (Material[])value.Clone() : new Material[0]; instanced = true; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { Material[] m = materials; if (m.Length == 0) m = new Material[1]; m[0] = value; mats = m; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
}
