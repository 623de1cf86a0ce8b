/*
 * Stand-in for Unity's built-in components and assets (not Unity): Animator (parameters, plus
 * host-attached events in place of animation clips), AudioSource (records what it played),
 * AudioClip, Camera, renderers, Material, Shader, Light, ParticleSystem, RenderSettings and
 * ScreenCapture (writes a blank placeholder PNG: there is no renderer). They keep their values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class AnimEvent { public string parameter, message; public float delay; }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<AnimEvent> events = new List<AnimEvent>();

        public float speed = 1f;

        /// <summary>
        /// Host entry, in place of an animation clip's event: when the parameter turns true or is
        /// triggered, after delay seconds (divided by speed) send message to this GameObject.
        /// </summary>
        public void AddEvent(string parameter, float delay, string message)
        {
            events.Add(new AnimEvent { parameter = parameter, delay = delay, message = message });
        }

        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }

        public void SetBool(string name, bool value)
        {
            bool old = GetBool(name);
            parameters[name] = value;
            if (value && !old) Fire(name);
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Fire(name);
        }

        /// <summary>The parameters that are true now (for the host's inspect).</summary>
        public IEnumerable<string> TrueParameters { get { return parameters.Where(p => p.Value is bool && (bool)p.Value).Select(p => p.Key); } }

        void Fire(string name)
        {
            if (!enabled || !gameObject.activeInHierarchy || !gameObject.Live) return;
            foreach (AnimEvent e in events.Where(e => e.parameter == name).ToList())
            {
                string message = e.message;
                Host.Schedule(this, speed > 0 ? e.delay / speed : e.delay, () => gameObject.SendMessage(message));
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;

        /// <summary>Host entry: a named clip (there is no audio data).</summary>
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Everything played so far, as "clip (volume)", for the host to print.</summary>
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        double startedAt;

        public bool isPlaying
        {
            get { return playing && (loop || clip == null || Host.time - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Host.time;
            Record(clip, volume);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { Record(c, volume * volumeScale); }

        static void Record(AudioClip c, float v)
        {
            played.Add((c == null ? "(no clip)" : c.name) + " (" + v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")");
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);
        public float orthographicSize = 5f;
        public bool orthographic = true;

        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Host.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return string.IsNullOrEmpty(name) ? null : new Shader { name = name };
        }

        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int id) { float v; return floats.TryGetValue(id, out v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        /// <summary>Like Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        bool ownMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
    }

    public static class ScreenCapture
    {
        // A 1x1 white RGB PNG: signature, IHDR, IDAT, IEND.
        static readonly byte[] blank =
        {
            137, 80, 78, 71, 13, 10, 26, 10,
            0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0, 144, 119, 83, 222,
            0, 0, 0, 12, 73, 68, 65, 84, 120, 218, 99, 248, 255, 255, 63, 0, 5, 254, 2, 254, 51, 18, 149, 20,
            0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130
        };

        /// <summary>Writes a blank 1x1 white PNG at the path: there is no renderer.</summary>
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            File.WriteAllBytes(filename, blank);
            Debug.Log("Screenshot written: " + filename);
        }
    }
}
