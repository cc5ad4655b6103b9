// Stand-in for part of the Unity engine: the built-in components and assets the scripts touch
// (Camera, renderers, materials, textures, sprites, text assets, audio, particles, canvases).
// They keep their state; nothing is drawn or played. The Camera does real perspective math.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;

        // Camera.main: the enabled camera on an active object tagged "MainCamera", else one named
        // "Main Camera" or "MainCamera".
        public static Camera main
        {
            get
            {
                Camera named = null;
                foreach (GameObject go in Runtime.LiveObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (go.tag == "MainCamera") return cam;
                    // Falling back to a camera by name is this stub's own rule. Unity's
                    // Camera.main looks only at the MainCamera tag and gives null when no enabled
                    // camera carries it.
                    if (named == null && (go.name == "Main Camera" || go.name == "MainCamera")) named = cam;
                }
                return named;
            }
        }

        Rect PixelRect()
        {
            Rect r = rect;
            float x0 = Mathf.Clamp01(r.x), y0 = Mathf.Clamp01(r.y);
            float x1 = Mathf.Clamp01(r.x + r.width), y1 = Mathf.Clamp01(r.y + r.height);
            return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
        }

        float TanHalf() { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect p = PixelRect();
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float th = TanHalf();
            float aspect = p.height == 0f ? 1f : p.width / p.height;
            if (l.z == 0f) return new Vector3(p.x + p.width * 0.5f, p.y + p.height * 0.5f, 0f);
            float nx = l.x / (l.z * th * aspect);
            float ny = l.y / (l.z * th);
            return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, l.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Rect p = PixelRect();
            float th = TanHalf();
            float aspect = p.height == 0f ? 1f : p.width / p.height;
            float nx = p.width == 0f ? 0f : (position.x - p.x) / p.width * 2f - 1f;
            float ny = p.height == 0f ? 0f : (position.y - p.y) / p.height * 2f - 1f;
            Vector3 d = new Vector3(nx * th * aspect, ny * th, 1f);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * (d * nearClipPlane), r * d);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = PixelRect();
            return new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
        }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material();
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        internal Material() { m_Name = "Default-Material"; }

        public Texture mainTexture { get; set; }

        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped here. Unity's Texture2D keeps them as its width and height.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public sealed class Sprite : Object
    {
        Sprite() { }

        /// <summary>
        /// Texture, rect and pivot are ignored here, while a Unity sprite keeps them as its
        /// texture, rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class TextAsset : Object
    {
        string m_Text;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the name is kept here. Unity's clip also keeps its sample count, channels and
            // frequency.
            AudioClip clip = new AudioClip();
            clip.m_Name = name;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause, even with no clip set. In Unity it turns false
        /// when the clip ends, and Play with no clip leaves it false.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0f; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    // Plays from its creation, as with Play On Awake, and stays alive for Unity's default duration.
    public class ParticleSystem : Component
    {
        const float Duration = 5f;
        bool m_Playing;
        double m_PlayTime;

        internal override void OnCreated() { Play(); }

        public void Play()
        {
            m_Playing = true;
            m_PlayTime = Runtime.s_Time;
        }

        public void Stop() { m_Playing = false; }

        public bool IsAlive(bool withChildren)
        {
            if (m_Playing && Runtime.s_Time - m_PlayTime < Duration) return true;
            if (!withChildren) return false;
            foreach (Transform child in transform.m_Children)
            {
                ParticleSystem ps = child.m_GameObject.GetComponent<ParticleSystem>();
                if (ps != null && ps.IsAlive(true)) return true;
            }
            return false;
        }
    }

    public class ParticleEmitter : Component { }

    public class GUITexture : Behaviour { }

    public class GUIText : Behaviour
    {
        public string text { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
