// Stand-in for the Unity engine's rendering and audio components (Renderer, SpriteRenderer,
// LineRenderer, TextMesh, Camera, Animator, AudioSource, AudioListener). Nothing is drawn or
// heard: each holds what the game sets, for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;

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
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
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
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var d = p - transform.position;
            // Treats the camera as orthographic and unrotated, and passes p.z through as z,
            // whereas Unity gives the distance in front of the camera there.
            return new Vector3((d.x / w + 1f) / 2f * Screen.width, (d.y / h + 1f) / 2f * Screen.height, p.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The last state asked for with Play, or the last trigger set.</summary>
        public string State { get; private set; } = "";

        public void Play(string stateName) { State = stateName; }
        public void Play(string stateName, int layer) { State = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { State = stateName; }
        public void SetTrigger(string name) { parameters[name] = true; State = name; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        bool playing;
        float startedAt;

        /// <summary>A clip plays for its length (a second here), or on and on when it loops.</summary>
        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime < startedAt + clip.length); } }

        public void Play() { playing = clip != null; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Plays nothing and leaves isPlaying untouched, whereas Unity plays the clip once over the
        /// source.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
