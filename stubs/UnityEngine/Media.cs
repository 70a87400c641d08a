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

        public float volume { get { return m_Volume; } set { m_Volume = value; } }
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool isPlaying { get { return false; } }

        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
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
        public Color color { get; set; } = Color.white;

        public void SetColor(string propertyName, Color color) { }
        public void SetFloat(string propertyName, float value) { }
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } }
        public Material[] materials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
    }

    public class GUITexture : Behaviour
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Color m_Color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        [SerializeField] Rect m_PixelInset;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public Rect pixelInset { get { return m_PixelInset; } set { m_PixelInset = value; } }

        public bool HitTest(Vector3 screenPosition) { return false; }
    }

    public class GUIText : Behaviour
    {
        [SerializeField] string m_Text = string.Empty;
        [SerializeField] int m_FontSize;
        [SerializeField] Vector2 m_PixelOffset;
        [SerializeField] Font m_Font;
        [SerializeField] Material m_Material = new Material();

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
