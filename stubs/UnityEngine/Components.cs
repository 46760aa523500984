// Stand-in for the Unity engine's built-in components and assets (Camera, Light, RenderSettings,
// Material, AudioClip, AudioSource, AudioListener, Animator, Renderer, MeshRenderer, TextAsset):
// nothing is drawn or heard; each keeps and computes the state the game reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;

        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity reports the camera's actual pixel size;
        /// ScreenToWorldPoint and Sees use these numbers.
        /// </summary>
        public int pixelWidth { get { return 1280; } }
        public int pixelHeight { get { return 720; } }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        /// <summary>Screen pixels to the world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float perPixel = 2f * halfHeight / pixelHeight;
            Vector3 local = new Vector3((position.x - pixelWidth * 0.5f) * perPixel, (position.y - pixelHeight * 0.5f) * perPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        internal bool Sees(Vector3 worldPoint)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (worldPoint - transform.position);
            if (orthographic)
                return Mathf.Abs(local.y) <= orthographicSize && Mathf.Abs(local.x) <= orthographicSize * pixelWidth / pixelHeight;
            if (local.z < nearClipPlane || local.z > farClipPlane)
                return false;
            float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return Mathf.Abs(local.y) <= local.z * tanHalf && Mathf.Abs(local.x) <= local.z * tanHalf * pixelWidth / pixelHeight;
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor;
        public static Color fogColor;
        public static Material skybox;

        internal static void Reset()
        {
            ambientSkyColor = Color.gray;
            fogColor = Color.gray;
            skybox = null;
        }
    }

    public class Material : Object
    {
    }

    public class TextAsset : Object
    {
        readonly string _text;

        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public class AudioClip : Object
    {
        public int samples;
        public int channels;
        public int frequency;

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    /// <summary>Plays nothing aloud; a clip counts as playing for its length in real time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        float _startTime;
        bool _playing;

        public bool isPlaying
        {
            get
            {
                if (!_playing || clip == null)
                    return false;
                return Time.unscaledTime < _startTime + clip.length;
            }
        }

        public void Play() { Play(0); }

        /// <summary>The delay is in samples at 44.1 kHz, as in the engine.</summary>
        public void Play(ulong delay)
        {
            _playing = true;
            _startTime = Time.unscaledTime + delay / 44100f;
        }

        public void Stop() { _playing = false; }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;

        /// <summary>Whether an enabled camera on an active object has this object in its view.</summary>
        public bool isVisible
        {
            // This stub tests only the transform's position against each enabled camera's view,
            // unlike Unity, which tests the renderer's bounds, so an object whose pivot is out of
            // view counts as unseen here.
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                    return false;
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.Sees(transform.position))
                        return true;
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
