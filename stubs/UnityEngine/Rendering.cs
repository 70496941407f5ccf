// Engine stand-in: rendering, lights, particles and audio as plain records. Nothing is drawn or
// heard; textures are blank placeholders named after what they stand for; starting a sound prints
// one line naming the clip and volume.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// SetPixel and Apply do nothing in this stub, so pixels written to a Texture2D are never
        /// kept; in Unity they are stored in the texture and uploaded on Apply.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }

        /// <summary>A blank placeholder texture with the given name.</summary>
        public static Texture2D Blank(string name) { return new Texture2D { name = name }; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue = 2000;
        /// <summary>
        /// The shader argument is ignored and never kept, unlike Unity, where it becomes the
        /// material's shader.
        /// </summary>
        public Material(Shader shader) { }
        /// <summary>
        /// Only the _MainTex name is honoured and any other property is silently dropped, unlike
        /// Unity, which sets the offset of whichever texture property is named.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material materialValue;

        public Material material
        {
            get { return materialValue ??= new Material((Shader)null) { name = "Default" }; }
            set { materialValue = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }

        public void SetColors(Color start, Color end) { }
    }

    public class Mesh : Object
    {
        public readonly List<Mesh> combined = new List<Mesh>();
        public void CombineMeshes(CombineInstance[] combine)
        {
            foreach (CombineInstance c in combine) combined.Add(c.mesh);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

        /// <summary>Orthographic projection down the camera's forward axis: 0..1 across its view, z the distance.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // The orthographic flag is never read, so this stays orthographic even when it is
            // false, whereas Unity then uses a perspective projection.
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>Screen pixels from the bottom left.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(Screen.width * (rect.x + v.x * rect.width), Screen.height * (rect.y + v.y * rect.height), v.z);
        }
    }

    public class Light : Behaviour
    {
        public float range = 10f;
    }

    /// <summary>Plays on awake and stops once its duration and its particles' lifetime have passed.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startLifetime = 1f;
        float endsAt;
        internal void Play() { endsAt = Time.time + duration + startLifetime; }
        public bool isStopped { get { return Time.time >= endsAt; } }
    }

    public class AudioClip : Object
    {
        public float length = 1f;

        /// <summary>A silent placeholder clip with the given name.</summary>
        public static AudioClip Blank(string name) { return new AudioClip { name = name }; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        float endsAt = -1f;

        public bool isPlaying { get { return endsAt >= 0f && (loop || Time.time < endsAt); } }

        public void Play()
        {
            endsAt = Time.time + (clip != null ? clip.length : 0f);
            Announce(clip, volume);
        }

        public void Stop() { endsAt = -1f; }

        public void PlayOneShot(AudioClip oneShot) { Announce(oneShot, volume); }

        void Announce(AudioClip played, float atVolume)
        {
            Debug.sink("Audio: " + (played != null ? played.name : "(no clip)") + " at volume " + (mute ? 0f : atVolume).ToString("0.##") + (loop ? " (loop)" : "") + " on " + gameObject.name);
        }
    }
}
