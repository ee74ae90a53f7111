using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// This is the structure that has all the sentences and some extra variables.
// One var is audio, this is because we want some texts to have a sappy audio.
// For example say you have a dialogue text, one text could be sadness then
// the next might be stressed we want to add the proper audio to the correct text.
// We also need a who var that tells us who is speaking.
// We can also add some events for other systems.



// This is used to make text type system for 2D RPG or Visual Novel or cutscene
public class DialogueSystem : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance; textDisplay and whoSpeaks must be assigned before any instance's
    /// Start, which writes to them without a null check.
    /// </summary>
    public static List<DialogueSystem> instances;
    public static Text textDisplay;
    public static Text whoSpeaks;
    public static Image imageDisplay;
    // List of all sentences you want the system to play.
    public List<Dialogues> dialogues;

    // Speed at which the text is typed.
    public float typingSpeed;

    // Current index of the text we are currently typing.
    int index;
    float typeTimeSpend;


    public bool skippingAllowed = true;
    AudioSource source;

    SetVolumeToSfxVolume volumeSetter;

    [Serializable]
    public class Dialogues
    {
        public string setence;
        public string who;
        public Sprite image;
        public float totalLength;

        [Header("Wait time is temp obsolete")]
        public float waitTime;

        public AudioClip audio;
        public UnityEvent onStart;
        public UnityEvent onEnd;
        public bool hideDialogueAfterTime;
        public float timeToHideDialogue;

        [Range(0, 1)]
        public float volume = 1;
    }

    /// <summary>
    /// Destroys the shared dialogue canvas, and does nothing if no instance has ever started.
    /// </summary>
    public static void KillDialogue()
    {
        if (instances != null)
        {
            for (int i = 0; i < instances.Count; i++)
            {
                Destroy(DialogueCanvas.instance.gameObject);
            }
        }
    }

    /// <summary>
    /// Pausing is blocked while the shared text display is active; with no instance ever started
    /// this is always true.
    /// </summary>
    public static bool canPause
    {
        get
        {
            if (instances == null)
            {
                return true;
            }

            for (int i = 0; i < instances.Count; i++)
            {
                if (textDisplay != null && textDisplay.isActiveAndEnabled)
                {
                    return false;
                }
            }

            return true;
        }
    }

    void Awake()
    {
        if (DialogueCanvas.instance == null)
        {
            Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetDialogueCanvas();
        }

        volumeSetter = GetComponent<SetVolumeToSfxVolume>();
    }

    void Start()
    {
        // Audio data is loaded up front so a line's clip can play as soon as that line begins.
        for (int i = 0; i < dialogues.Count; i++)
        {
            if (dialogues[i].audio != null)
            {
                dialogues[i].audio.LoadAudioData();
            }
        }

        if (instances == null)
        {
            instances = new List<DialogueSystem>();
        }

        // Registering here is what makes canPause and KillDialogue take this dialogue into
        // account.
        instances.Add(this);
        source = GetComponent<AudioSource>();
        textDisplay.text = string.Empty;
        whoSpeaks.text = string.Empty;
        StartCoroutine(Type());
        DialogueCanvas.SetActive(true);
        CinematicSkipper.SetSkippingAllowed(skippingAllowed);
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        for (int i = 0; i < dialogues.Count; i++)
        {
            if (dialogues[i].audio != null)
            {
                dialogues[i].audio.UnloadAudioData();
            }
        }
    }

    /// <summary>
    /// Needs at least one entry in dialogues and index inside the list.
    /// </summary>
    IEnumerator Type()
    {
        DialogueCanvas.SetActive(true);
        // Unscaled time keeps typing and waits running while Time.timeScale is 0.
        float startTime = Time.unscaledTime;

        if (dialogues[index].onStart != null)
            dialogues[index].onStart.Invoke();

        if (dialogues[index].audio != null)
            playAudio();

        imageDisplay.sprite = dialogues[index].image;
        // The speaker name is filled in whole in one frame; only the sentence is typed.
        foreach (char letter in dialogues[index].who.ToCharArray())
        {
            if (whoSpeaks != null)
                whoSpeaks.text += letter;
        }

        // get all the characters from the string.
        char[] letters = dialogues[index].setence.ToCharArray();
        
        // go thought the text letter by letter.
        for (int i = 0; i < letters.Length; i++)
        {
            float timePassed = Time.unscaledTime - startTime;
            // Letters due so far: with typingSpeed 0.05 and 0.5 seconds passed, 10 letters should
            // be shown.
            int numberOfLettersByNow = (int)(timePassed / typingSpeed);

            if (numberOfLettersByNow > i)
            {
                textDisplay.text += letters[i];
            }
            else
            {
                // Retry the same letter next frame; after a long frame several letters are added
                // at once to catch up.
                i--;
                yield return new WaitForEndOfFrame();
            }
        }

        // What is left of the line's time: totalLength 4 with 1.5 seconds of typing leaves 2.5
        // seconds.
        StartCoroutine(WaitBetweenDialogues(dialogues[index].totalLength - (Time.unscaledTime - startTime)));
    }

    IEnumerator WaitBetweenDialogues(float waitTime)
    {
        float timeToStartNextLine = waitTime - typeTimeSpend;

        if (dialogues[index].hideDialogueAfterTime)
        {
            // The hide delay is taken out of the remaining wait, so the line still ends at
            // totalLength: 2.5 left with a hide after 1 keeps the box hidden for 1.5.
            timeToStartNextLine -= dialogues[index].timeToHideDialogue;
            yield return new WaitForSecondsRealtime(dialogues[index].timeToHideDialogue);

            DialogueCanvas.SetActive(false);
        }
        
        yield return new WaitForSecondsRealtime(timeToStartNextLine);

        // onEnd fires after the full wait and before the next line's onStart.
        if (dialogues[index].onEnd != null)
            dialogues[index].onEnd.Invoke();

        NextSetence();
    }

    public void playAudio()
    {
        source.clip = dialogues[index].audio;
        // Needs a SetVolumeToSfxVolume and an AudioSource on this object; the line's volume goes
        // through its multiplier.
        volumeSetter.volumeMulti = dialogues[index].volume;
        source.Play();
    }

    public void NextSetence()
    {
        // The canvas stays on only while more lines follow.
        if (textDisplay != null && textDisplay.canvas != null)
            textDisplay.canvas.gameObject.SetActive(index < dialogues.Count - 1);

        // Check if we reached the end of the list.
        if (index < dialogues.Count - 1)
        {
            DialogueCanvas.SetActive(true);
            // Increase Index
            index++;

            typeTimeSpend = 0;
            if (whoSpeaks != null)
                whoSpeaks.text = string.Empty;

            if (textDisplay != null)
                textDisplay.text = string.Empty;

            StartCoroutine(Type()); //We need to start another coroutine to make sure we don't accidentally break the last coroutine.
        }
        else
        {
            typeTimeSpend = 0;
            if (whoSpeaks != null)
                whoSpeaks.text = string.Empty;

            if (textDisplay != null)
                textDisplay.text = string.Empty;

            DialogueCanvas.SetActive(false);
        }
    }

    public void KillDialogueInstance()
    {
        KillDialogue();
    }
}
