// Stand-in for Unity's sprites, audio and animation components. Not the real engine: nothing is
// drawn or heard; each keeps the state the game sets so that it can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>A playing source stays playing for its clip's length in real time (forever when looping
    /// or when the length is 0); playCount counts every start.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public int playCount;
        private bool playing;
        private float startedAt;

        public bool isPlaying => playing && (loop || clip == null || clip.length <= 0 || Time.unscaledTime - startedAt < clip.length);
        public void Play() { if (clip == null) return; playing = true; startedAt = Time.unscaledTime; playCount++; }
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    /// <summary>Keeps parameters; triggers stay set until reset, and each is also logged in order.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public float speed = 1f;

        public void SetTrigger(string name) { parameters[name] = true; triggers.Add(name); }
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
    }
}
