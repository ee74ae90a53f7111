using Game.STATICS;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.Audio
{
    /// <summary>
    /// Plays a narrated scene with timed subtitles and a picture, then fires its end event.
    /// </summary>
    public class StoryTeller : MonoBehaviour
    {
        public static StoryTeller instance;
        /// <summary>
        /// False while no source exists.
        /// </summary>
        public static bool playing { get { if (audioSource == null) { return false; } return audioSource.isPlaying; } }
        public static AudioSource audioSource;
        public static bool skipClicked;
        public static Subtitles subtitles;
        public static float finishedOn;
        public static float timeStart;

        public static Text text;
        public static Image rend;

        [SerializeField] public GameObject skipButton;
        [SerializeField] public GameObject nextButton;

        private void Awake()
        {
            // The narration source sits on the main camera; with no camera audioSource stays null
            // and the next line fails.
            if (Camera.main != null)
            {
                audioSource = Camera.main.gameObject.AddComponent<AudioSource>();
            }

            audioSource.gameObject.AddComponent<AudioPlayer>();

            text = GetComponentInChildren<Text>();
            rend = GetComponentInChildren<Image>();

            instance = this;
        }

        private void Update()
        {
            if (subtitles == null)
            {
                SetState(false);
                return;
            }
            else
            {
                SetState(true);

            }

            bool forceFinish = Application.isEditor && Input.GetKeyDown(KeyCode.P);
            // Once the audio ends, subtitles still update until finishedOn, which covers the
            // silent scenes and waitAfterFinished.
            if (!audioSource.isPlaying || forceFinish)
            {
                text.text = subtitles.SubtitlesAtTime(Time.time - timeStart);
                if (Time.time >= finishedOn || forceFinish)
                {
                    // The event is cached and subtitles cleared before the call, so the event can
                    // start a new scene.
                    UnityEvent endEvent = subtitles.eventAfterPlay;
                    subtitles = null;
                    endEvent.Invoke();
                }
            }
            else
            {
                text.text = subtitles.SubtitlesAtTime(Time.time - timeStart);
            }
        }

        public void InstanceIntrupt()
        {
            Intrupt();
        }

        /// <summary>
        /// The end event is read before Intrupt clears subtitles, so it still fires.
        /// </summary>
        public void EndEarly()
        {
            UnityEvent toInvoke = null;
            bool hasVal = subtitles != null;
            if (hasVal)
            {
                toInvoke = subtitles.eventAfterPlay;
            }

            Intrupt();
            if (hasVal)
            {
                toInvoke.Invoke();
            }
        }

        /// <summary>
        /// Moves the clock to the end of the current line. Only timing changes; the audio keeps
        /// playing.
        /// </summary>
        public void SkipLine()
        {
            if (subtitles != null)
            {
                // If lines are 2s and 3s and 1s has passed, timeStart moves so elapsed reads as
                // 2s.
                timeStart = Time.time - subtitles.LineEndTime(Time.time - timeStart);
                finishedOn = subtitles.SubtitleLength() + timeStart;
            }
        }

        public static void SetState(bool enable)
        {
            // Toggles every sibling of the picture, so the whole subtitle panel shows or hides.
            foreach (Transform item in rend.transform.parent)
            {
                item.gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// Creates the teller on demand, with the picture and text a scene's teller holds; its
        /// Awake sets audioSource, text and instance at once.
        /// </summary>
        public static void Play(Subtitles clip)
        {
            if (audioSource == null)
            {
                GameObject teller = new GameObject("Story teller");
                new GameObject("Picture", typeof(Image)).transform.SetParent(teller.transform);
                new GameObject("Line", typeof(Text)).transform.SetParent(teller.transform);
                teller.AddComponent<StoryTeller>();
            }

            // Uses the clip length when audio exists, otherwise the sum of line times plus the
            // wait.
            finishedOn = clip.SubtitleLength() + Time.time;
            subtitles = clip;
            rend.sprite = clip.pictureSprite;
            audioSource.clip = clip.clip;
            audioSource.time = 0;
            audioSource.Play();

            timeStart = Time.time;
            if (instance.skipButton != null)
            {
                instance.skipButton.gameObject.SetActive(subtitles.addSkip);
            }
            if (instance.nextButton != null)
            {
                instance.nextButton.gameObject.SetActive(subtitles.addNext);
            }

        }

        public static void Intrupt()
        {
            if (audioSource == null)
            {
                return;
            }

            subtitles = null;

            rend.sprite = null;
            audioSource.clip = null;
            audioSource.Stop();
            SetState(false);
            // Resets the clock so a later read starts from zero.
            timeStart = Time.time;
        }
    }

    [System.Serializable]
    public class Line
    {
        public string text;
        public float time;
    }

    [System.Serializable]
    public class Subtitles
    {
        public List<Line> lines;
        public Sprite pictureSprite;

        public UnityEvent eventAfterPlay;

        public float waitAfterFinished;

        public AudioClip clip;

        public bool addNext;
        public bool addSkip;

        /// <summary>
        /// Adds whole line durations until time is used up, giving the end time of the line holding
        /// time.
        /// </summary>
        public float LineEndTime(float time)
        {
            float timeCounter = 0;
            for (int i = 0; i < lines.Count && time > 0; i++)
            {
                Line current = lines[i];
                timeCounter += current.time;
                time -= current.time;
            }
            return timeCounter;
        }

        /// <summary>
        /// Returns the line active at time. Past the end it keeps the last line; with no lines it
        /// returns empty.
        /// </summary>
        public string SubtitlesAtTime(float time)
        {
            string s = lines.Count > 0 ? lines[0].text : string.Empty;
            for (int i = 0; i < lines.Count; i++)
            {
                s = lines[i].text;
                // A time exactly on a boundary stays on the earlier line.
                if (lines[i].time < time)
                {
                    time -= lines[i].time;
                }
                else
                {
                    break;
                }
            }
            return s;
        }

        public float SubtitleLength()
        {
            if (clip == null)
            {
                float toReturn = 0;
                for (int i = 0; i < lines.Count; i++)
                {
                    toReturn += lines[i].time;
                }
                return toReturn + waitAfterFinished;
            }
            return clip.length;
        }
    }

}
