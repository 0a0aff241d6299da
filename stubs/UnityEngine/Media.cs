// A plain stand-in for the Unity engine: placeholders for art and sound, an Animator that only keeps
// its flags and sends a clip's one event, and sounds that only count their time. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    /// <summary>A placeholder controller; it may carry one animation event: the message sent, the
    /// seconds after which, and the bool that starts its clip (none: from the start).</summary>
    public class RuntimeAnimatorController : Object
    {
        public string eventMessage, eventBool;
        public float eventTime;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;
        RuntimeAnimatorController sent;
        float clipTime;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => bools[name] = value;

        /// <summary>No clip here plays on a trigger.</summary>
        public void SetTrigger(string name) { }

        /// <summary>Sends the controller's event once, counting scaled time from when its clip starts.</summary>
        void Update()
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c is null || c.eventMessage == null || sent == c) return;
            clipTime = c.eventBool == null || GetBool(c.eventBool) ? clipTime + Time.deltaTime : 0;
            if (clipTime < c.eventTime) return;
            sent = c;
            gameObject.Send(c.eventMessage);
        }
    }

    /// <summary>A placeholder clip: just its length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        /// <summary>For the start: the names of the sounds started since it last cleared this.</summary>
        public static readonly List<string> started = new List<string>();
        public AudioClip clip;
        public bool loop;
        bool playing;
        float left;

        /// <summary>Playing for its clip's length, or for as long as it loops, in unscaled time.</summary>
        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
            left = clip is null ? 0 : clip.length;
            started.Add(gameObject.name);
        }

        void Update()
        {
            left -= Time.fixedDeltaTime;
            if (!loop && left <= 0) playing = false;
        }
    }
}
