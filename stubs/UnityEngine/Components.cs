// Stand-in for Unity's rendering, audio, animation and camera components (Unity engine, not
// rebuilt; nothing is drawn or heard): they keep the state src/ sets and record what they are told
// to play, so a test can read it back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
        public int sortingOrder { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class MeshFilter : Component
    {
        Mesh meshValue;
        public Mesh mesh { get { return meshValue ?? (meshValue = new Mesh()); } }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : Object.FindObjectOfType<Camera>();
            }
        }
        public float fieldOfView { get; } = 60f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        /// <summary>Perspective projection onto a Screen.width x Screen.height screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float h = Screen.height / 2f, w = Screen.width / 2f;
            float z = Mathf.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            float f = h / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(w + local.x * f / z, h + local.y * f / z, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = Screen.height / 2f, w = Screen.width / 2f;
            float f = h / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return transform.TransformPoint(new Vector3((position.x - w) * position.z / f, (position.y - h) * position.z / f, position.z));
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source played, in order.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; if (clip != null) Played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    /// <summary>
    /// Records the parameters it is given. Animation events, which the controller's clips
    /// would carry, are set by the host in Events: a bool parameter turned on starts its clip, and the
    /// clip's event method reaches the object's scripts that many seconds later (if still active).
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        /// <summary>Bool parameter → (seconds into its clip, event method name).</summary>
        public readonly Dictionary<string, KeyValuePair<float, string>> Events = new Dictionary<string, KeyValuePair<float, string>>();
        static readonly List<KeyValuePair<Animator, KeyValuePair<float, string>>> due = new List<KeyValuePair<Animator, KeyValuePair<float, string>>>();
        static Animator()
        {
            Engine.OnUpdate += () =>
            {
                foreach (var d in due.ToArray())
                    if (d.Value.Key <= Time.time + 1e-5f && due.Remove(d) && d.Key != null && d.Key.gameObject.activeInHierarchy)
                        foreach (Component c in d.Key.gameObject.components.ToArray())
                            if (c is MonoBehaviour mb) Engine.Call(mb, d.Value.Value, null);
            };
            Engine.ResetHooks += () => due.Clear();
        }
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value)
        {
            Parameters[name] = value;
            if (value && Events.TryGetValue(name, out var e))
                due.Add(new KeyValuePair<Animator, KeyValuePair<float, string>>(this, new KeyValuePair<float, string>(Time.time + e.Key, e.Value)));
        }
        internal protected override void CopyEngineState(Component clone, System.Func<object, object> map)
        {
            foreach (var e in Events) ((Animator)clone).Events[e.Key] = e.Value;
        }
        public bool GetBool(string name) { return Parameters.TryGetValue(name, out object v) && (bool)v; }
        public void Play(string stateName) { }
    }

    /// <summary>Legacy animation component: plays nothing.</summary>
    public class Animation : Behaviour
    {
        public bool Play(string animation) { return true; }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine
{
    public static class ColorUtility
    {
        /// <summary>Parses "#RRGGBB" or "#RRGGBBAA" (the leading '#' is required, as in Unity).</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#' || (htmlString.Length != 7 && htmlString.Length != 9)) return false;
            if (!uint.TryParse(htmlString.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
            if (htmlString.Length == 7) v = (v << 8) | 0xFF;
            color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}
