// Stand-in for the Unity engine's cameras, lights, renderers, sounds and animations: their state is
// kept for the game and the host to read, sounds leave a line in the host's log, and animations and
// sounds last their clip's length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float depth;
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
        /// <summary>
        /// The position argument is ignored here: the ray starts at the camera and points along its
        /// forward axis. Unity instead casts the ray through the given screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    public class Light : Component
    {
        public float intensity = 1;
        public float spotAngle = 30;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name yields a shader, which is made and cached on first request. Unity's Shader.Find
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => shaders.TryGetValue(name, out var s) ? s : shaders[name] = new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader { get; set; } = Shader.Find("Standard");
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        float until;

        /// <summary>True while a clip plays, one-shots too, for the clip's length (a looped clip until Stop).</summary>
        public bool isPlaying => enabled && Engine.realTime < until;

        public void Play()
        {
            if (!clip) return;
            Engine.Print("sound: " + clip.name);
            until = loop ? float.MaxValue : Engine.realTime + clip.length;
        }

        public void Stop() => until = 0;

        public void PlayOneShot(AudioClip shot, float volumeScale = 1)
        {
            if (!shot) return;
            Engine.Print("sound: " + shot.name);
            if (until < Engine.realTime + shot.length) until = Engine.realTime + shot.length;
        }

        public static void PlayClipAtPoint(AudioClip shot, Vector3 position, float volume = 1)
        {
            if (shot) Engine.Print("sound: " + shot.name);
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0 }

    public class AnimationClip : Object
    {
        public float length { get; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public float speed = 1;
        public float time;
        public string name => clip.name;
        public float length => clip.length;
    }

    /// <summary>Plays one clip at a time, for its length at its speed, then the next queued one.</summary>
    public class Animation : Component
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly Queue<AnimationState> queued = new Queue<AnimationState>();
        AnimationState playing;

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing != null && playing.name == name;

        public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (this[name] == null) return false;
            queued.Clear();
            playing = states[name];
            return true;
        }

        /// <summary>
        /// The fade length and mode are ignored, so this switches at once like Play. Unity blends
        /// the clips over the fade length.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(name, mode);

        public AnimationState PlayQueued(string name, QueueMode mode = QueueMode.CompleteOthers)
        {
            if (this[name] == null) return null;
            if (playing == null) Play(name);
            else queued.Enqueue(states[name]);
            return states[name];
        }

        public AnimationState CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode mode = QueueMode.CompleteOthers) => PlayQueued(name, mode);

        public void Stop()
        {
            queued.Clear();
            if (playing != null) playing.time = 0;
            playing = null;
        }

        internal void Advance(float deltaTime)
        {
            if (playing == null || !enabled) return;
            playing.time += deltaTime * playing.speed;
            if (playing.clip.wrapMode == WrapMode.Loop) return;
            if (playing.time >= playing.length || playing.time < 0)
            {
                playing.time = 0;
                playing = queued.Count > 0 ? queued.Dequeue() : null;
            }
        }
    }

    /// <summary>Keeps the triggers set; the host fires an animation event by sending its message.</summary>
    public class Animator : Component
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) => triggers.Add(name);
        /// <summary>
        /// This reads the set triggers, which stay set. Unity's GetBool reads a bool parameter, and
        /// Unity clears a trigger once a transition consumes it.
        /// </summary>
        public bool GetBool(string name) => triggers.Contains(name);
    }
}
