// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the game uses
// (Camera, Rigidbody and a plain physics, Animation, AudioSource, textures, sprites, materials,
// renderers, particles). Rendering and sound are not done: they keep their state only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }

        /// <summary>Plain perspective: a screen point at depth z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = 2 * p.z * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float w = h * Screen.width / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
        }
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit { public Vector3 point; }

    public struct LayerMask { public int value; }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal int movedInStep = -1;
        internal Vector3 lastMove;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// The body moves at once, and the move is recorded for Physics.Step. In Unity,
        /// MovePosition takes effect during the next physics update instead.
        /// </summary>
        public void MovePosition(Vector3 p) { lastMove = p - transform.position; transform.position = p; movedInStep = Physics.step; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }
    }

    /// <summary>
    /// A plain physics: a Rigidbody moved in this step that comes within contact distance of
    /// another active Rigidbody raises OnCollisionEnter on both and knocks the other over, away
    /// from the point where their paths first touch (so a head-on hit knocks straight on, a
    /// glancing one to the side). A knocked body topples the standing bodies just behind it in
    /// that direction.
    /// </summary>
    public static class Physics
    {
        public static float contactDistance = 0.17f, toppleDistance = 0.4f, toppleAngle = 25;
        internal static int step;
        static readonly HashSet<KeyValuePair<Rigidbody, Rigidbody>> touching = new HashSet<KeyValuePair<Rigidbody, Rigidbody>>();

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        internal static void Step()
        {
            List<Rigidbody> bodies = Engine.LiveObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList();
            foreach (Rigidbody mover in bodies.Where(b => b.movedInStep == step))
                foreach (Rigidbody other in bodies.Where(b => b != mover))
                {
                    var pair = new KeyValuePair<Rigidbody, Rigidbody>(mover, other);
                    Vector3 d = Flat(other.position - mover.position);
                    if (d.magnitude >= contactDistance || Mathf.Abs(other.position.y - mover.position.y) > 0.5f) { touching.Remove(pair); continue; }
                    if (!touching.Add(pair)) continue;
                    Engine.SendMessage(mover.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                    Engine.SendMessage(other.gameObject, "OnCollisionEnter", new Collision { gameObject = mover.gameObject });
                    Vector3 path = Flat(mover.lastMove).normalized, side = d - path * Vector3.Dot(d, path);
                    Vector3 away = side + path * Mathf.Sqrt(Mathf.Max(0, contactDistance * contactDistance - side.magnitude * side.magnitude));
                    if (other.movedInStep < step - 1) Knock(other, away.normalized, bodies);
                }
            touching.RemoveWhere(p => p.Key.destroyed || p.Value.destroyed);
            step++;
        }

        static bool Standing(Rigidbody r) { Quaternion q = r.transform.localRotation; return Mathf.Abs(q.x) < 0.3f && Mathf.Abs(q.z) < 0.3f; }

        static void Knock(Rigidbody body, Vector3 direction, List<Rigidbody> bodies)
        {
            if (!Standing(body)) return;
            // The body topples a flat 90 degrees about the horizontal axis across the direction,
            // with no forces and no fall over time, unlike Unity's simulated physics.
            body.rotation = Quaternion.AngleAxis(90, Vector3.Cross(Vector3.up, direction)) * body.rotation;
            foreach (Rigidbody next in bodies.Where(b => b != body && b.movedInStep < step - 1 && Standing(b)))
            {
                Vector3 d = Flat(next.position - body.position);
                if (d.magnitude < toppleDistance && Vector3.Dot(d.normalized, direction) > Mathf.Cos(toppleAngle * Mathf.Deg2Rad))
                    Knock(next, d.normalized, bodies);
            }
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>Plays its clip over the clip's length and raises the clip's events on its object.</summary>
    public class Animation : Behaviour, ITicking
    {
        public AnimationClip clip = new AnimationClip();
        public bool playAutomatically;
        float playTime = -1;

        void Start() { if (playAutomatically) Play(); }
        public bool Play() { playTime = 0; return true; }
        /// <summary>
        /// The name is ignored and the single clip plays, unlike Unity, which plays the named clip
        /// and returns false when there is none.
        /// </summary>
        public bool Play(string animation) { return Play(); }
        public void Stop() { playTime = -1; }

        void ITicking.Tick(float dt)
        {
            if (playTime < 0) return;
            float from = playTime;
            playTime += dt;
            foreach (AnimationEvent e in clip.events)
                if (e.time >= from && e.time < playTime || (e.time >= clip.length && playTime >= clip.length)) gameObject.SendMessage(e.functionName);
            if (playTime >= clip.length) playTime = -1;
        }
    }

    public class AudioClip : Object { public float length = 1; }

    public class AudioSource : Behaviour, ITicking
    {
        public AudioClip clip;
        public bool loop, mute;
        float playing = -1;

        public void Play() { playing = 0; }
        public void Stop() { playing = -1; }
        public void Pause() { playing = -1; }
        /// <summary>
        /// This does nothing here, unlike Unity, which plays the clip over the source's current
        /// sound.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }

        void ITicking.Tick(float dt)
        {
            if (playing < 0 || clip == null) return;
            playing += dt;
            if (playing >= clip.length) playing = loop ? 0 : -1;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// This emits nothing in this stub, unlike Unity.
        /// </summary>
        public void Play() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode;
    }

    /// <summary>Holds real pixels; LoadImage reads the size from a PNG or JPEG header (the pixels stay blank).</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { Resize(width, height); }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        void Resize(int w, int h)
        {
            width = w; height = h;
            pixels = Enumerable.Repeat(Color.white, w * h).ToArray();
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// An out-of-range x or y here throws or reads a pixel from another row, unlike Unity,
        /// which clamps or repeats the coordinates by wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void Apply() { }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                // Only the width and height are read, and the pixels are reset to white, unlike
                // Unity, which decodes the image's pixels.
                Resize(BigEndian(data, 16), BigEndian(data, 20));
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF) return false;
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        Resize(data[i + 7] << 8 | data[i + 8], data[i + 5] << 8 | data[i + 6]);
                        return true;
                    }
                    i += 2 + (data[i + 2] << 8 | data[i + 3]);
                }
            }
            return false;
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Sprite() { texture = new Texture2D(); rect = new Rect(0, 0, 2, 2); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale = Vector2.one;
        public Color color = Color.white;
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
    }
}
