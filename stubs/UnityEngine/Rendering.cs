// Stand-in for the Unity engine's rendering and audio components (Renderer, SpriteRenderer,
// LineRenderer, TextMesh, Camera, Animator, AudioSource, AudioListener). Nothing is drawn or
// heard: each holds what the game sets, for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] positions) { positionCount = positions.Length; for (int i = 0; i < positions.Length; i++) points[i] = positions[i]; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var o in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = o.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public Color backgroundColor { get; set; }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            return transform.position + new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var d = p - transform.position;
            return new Vector3((d.x / w + 1f) / 2f * Screen.width, (d.y / h + 1f) / 2f * Screen.height, p.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The last state asked for with Play, or the last trigger set.</summary>
        public string State { get; private set; } = "";
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { State = stateName; }
        public void Play(string stateName, int layer) { State = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { State = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; State = name; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; }
        bool playing;
        float startedAt;

        /// <summary>A clip plays for its length (a second here), or on and on when it loops.</summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime < startedAt + clip.length); } }

        /// <summary>The clip last started with PlayOneShot.</summary>
        public AudioClip LastOneShot { get; private set; }

        public void Play() { playing = clip != null; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        public void PlayOneShot(AudioClip c) { LastOneShot = c; }
        public void PlayOneShot(AudioClip c, float volumeScale) { LastOneShot = c; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
