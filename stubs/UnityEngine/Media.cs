// Stand-in for the Unity engine's sound and screen elements: AudioSource and AudioClip (no sound
// device), GUITexture and GUIText, Renderer and Material (no renderer), TextMesh, MeshFilter,
// ParticleEmitter, textures, fonts and text assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        readonly float clipLength;

        /// <summary>A clip of that name and length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        bool playing;
        float playedTime;
        float playLength;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp(value, 0, 1); } }
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        /// <summary>From Play or PlayOneShot until the clip's length has passed, or while it loops.</summary>
        public bool isPlaying { get { return playing; } }

        /// <summary>Plays the clip from its start; without a clip, nothing.</summary>
        public void Play()
        {
            if (!m_Clip) return;
            playing = true;
            playedTime = 0;
            playLength = m_Clip.length;
        }

        /// <summary>Plays that clip once over the source's own; a null clip, nothing.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!clip) return;
            playLength = playing ? Mathf.Max(playLength - playedTime, clip.length) : clip.length;
            playing = true;
            playedTime = 0;
        }

        internal override void Tick()
        {
            if (!playing || !enabled) return;
            playedTime += Time.deltaTime;
            if (!m_Loop && playedTime >= playLength) playing = false;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Font : Object { }

    public class TextAsset : Object
    {
        readonly string content;

        internal TextAsset(string text) { content = text; }

        public string text { get { return content; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material() { }

        /// <summary>A renderer's own copy of a material, with its colours and properties.</summary>
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        /// <summary>The "_Color" property; white until set.</summary>
        public Color color
        {
            get
            {
                Color c;
                return colors.TryGetValue("_Color", out c) ? c : Color.white;
            }
            set { colors["_Color"] = value; }
        }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool ownMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>The first material; the first get gives the renderer its own copy of it (of a blank one, if it has none).</summary>
        public Material material
        {
            get
            {
                if (ownMaterial) return m_Materials[0];
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = new Material(m_Materials[0] ?? new Material());
                ownMaterial = true;
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                ownMaterial = false;
            }
        }

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } }

        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = (Material[])value.Clone();
                ownMaterial = false;
            }
        }
    }

    public class GUITexture : Behaviour
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        [SerializeField] Rect m_PixelInset;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }

        /// <summary>
        /// Whether the point is on the element's screen rect: centred at the position times the
        /// screen size, localScale times the screen size plus the inset's size, moved by the inset's
        /// x and y. Enabled and active are the scripts' to check.
        /// </summary>
        public bool HitTest(Vector3 screenPosition)
        {
            Transform t = transform;
            float width = t.localScale.x * Screen.width + m_PixelInset.width;
            float height = t.localScale.y * Screen.height + m_PixelInset.height;
            float left = t.position.x * Screen.width - width / 2 + m_PixelInset.x;
            float bottom = t.position.y * Screen.height - height / 2 + m_PixelInset.y;
            return screenPosition.x >= left && screenPosition.x < left + width
                && screenPosition.y >= bottom && screenPosition.y < bottom + height;
        }
    }

    public class GUIText : Behaviour
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_FontSize;
        [SerializeField] Vector2 m_PixelOffset;
        [SerializeField] Font m_Font;
        readonly Material m_Material = new Material();

        public string text { get { return m_Text; } set { m_Text = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public Vector2 pixelOffset { get { return m_PixelOffset; } set { m_PixelOffset = value; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public Material material { get { return m_Material; } }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = string.Empty;

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Mesh : Object
    {
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        readonly Mesh m_Mesh = new Mesh();

        public Mesh mesh { get { return m_Mesh; } }
    }

    public class ParticleEmitter : Component
    {
        [SerializeField] bool m_Emit = true;

        public bool emit { get { return m_Emit; } set { m_Emit = value; } }
    }
}
