// Stand-in for the Unity engine API: AudioSource (play state tracked against unscaled time; nothing is heard). Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        AudioClip currentClip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool ignoreListenerPause;
        public float spatialBlend;
        public float spread;
        public float dopplerLevel = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        float pitchValue = 1f;

        // Play state: position in the clip, advanced lazily by unscaled time * |pitch|.
        [System.NonSerialized] bool playing;
        [System.NonSerialized] bool paused;
        [System.NonSerialized] float position;
        [System.NonSerialized] float lastUpdate;
        [System.NonSerialized] bool tracked;

        static readonly List<System.WeakReference<AudioSource>> sounding = new List<System.WeakReference<AudioSource>>();

        static float Now { get { return Time.unscaledTime; } }

        bool Frozen { get { return paused || (AudioListener.pause && !ignoreListenerPause); } }

        // A new clip stops what was playing and starts from its beginning.
        public AudioClip clip
        {
            get { return currentClip; }
            set
            {
                if (ReferenceEquals(currentClip, value)) return;
                Advance();
                currentClip = value;
                playing = false;
                paused = false;
                position = 0f;
            }
        }

        public float pitch
        {
            get { return pitchValue; }
            set { Advance(); pitchValue = value; }
        }

        public float time
        {
            get { Advance(); return position; }
            set
            {
                Advance();
                float len = clip != null ? clip.length : 0f;
                position = Mathf.Clamp(value, 0f, len);
            }
        }

        public bool isPlaying
        {
            get
            {
                Advance();
                return playing;
            }
        }

        // Moves the play state on to now: the clip plays at |pitch| (0 holds it).
        void Advance()
        {
            float now = Now;
            float dt = now - lastUpdate;
            lastUpdate = now;
            if (!isActiveAndEnabled)
            {
                // A disabled or inactive source is stopped, as Unity stops it on disable.
                playing = false;
                paused = false;
                return;
            }
            if (dt <= 0f || Frozen) return;
            float rate = Mathf.Abs(pitchValue);
            if (!playing) return;
            if (clip == null) { playing = false; return; }
            float len = clip.length;
            position += dt * rate;
            if (position >= len)
            {
                if (loop && len > 0f) position %= len;
                else { position = 0f; playing = false; }
            }
        }

        internal static void AdvanceAll()
        {
            lock (sounding)
            {
                for (int i = sounding.Count - 1; i >= 0; i--)
                {
                    AudioSource s;
                    if (!sounding[i].TryGetTarget(out s) || s == null) { sounding.RemoveAt(i); continue; }
                    s.Advance();
                    if (!s.playing)
                    {
                        s.tracked = false;
                        sounding.RemoveAt(i);
                    }
                }
            }
        }

        // Sounding sources are advanced when the listener pause changes, so paused time is not counted.
        void Track()
        {
            if (tracked) return;
            tracked = true;
            lock (sounding) sounding.Add(new System.WeakReference<AudioSource>(this));
        }

        public void Play()
        {
            Advance();
            if (clip == null) return;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            // Playing again restarts the clip; a stopped source starts from where time was set.
            if (playing || position >= clip.length) position = 0f;
            playing = true;
            paused = false;
            Track();
        }

        public void Stop()
        {
            Advance();
            playing = false;
            paused = false;
            position = 0f;
        }

        public void Pause()
        {
            Advance();
            paused = true;
        }

        public void UnPause()
        {
            Advance();
            paused = false;
        }

        // Play On Awake: the clip starts whenever the source is enabled; disabling stops it.
        internal override void Internal_OnEnable()
        {
            if (playOnAwake && currentClip != null) Play();
        }

        internal override void Internal_OnDisable()
        {
            playing = false;
            paused = false;
        }

        // A temporary "One shot audio" object that plays the clip where asked and is destroyed once it has played.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            // Destroy counts scaled time, the clip plays in unscaled time.
            Object.Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        internal static void ResetAll()
        {
            lock (sounding) sounding.Clear();
        }
    }
}
