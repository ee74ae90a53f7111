/*
 * Keeps one persistent music track: each new controller destroys the previous track's object,
 * stores its own starting volume as the maximum and starts playing. Each frame, unless muted, it
 * fades toward 0 or that maximum. An in-game track also fades out and destroys itself after a win,
 * or slides its pitch down after a loss.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundTrackController : MonoBehaviour
{
    public static AudioSource musicSource;
    public static bool fadeOut;
    public static float maxAudio;
    public bool inGameTrack;
    public float normalizedMovePerSecond = 1f;
    public float pitchOnLose = 0.16f;

    public static void SetSoundTrackPause(bool pause)
    {
        // Only a playing track is paused and only a stopped one is resumed; any other call is
        // ignored.
        if(musicSource == null || musicSource.isPlaying != pause)
        {
            return;
        }

        if (pause)
        {
            musicSource.Pause();
        }
        else
        {
            musicSource.Play();
        }
    }

    private void Awake()
    {
        if (musicSource != null)
        {
            DestroyImmediate(musicSource.gameObject);
        }

        DontDestroyOnLoad(gameObject);
        musicSource = GetComponent<AudioSource>();
        maxAudio = musicSource.volume;

        musicSource.Play();
    }

    private void Start()
    {
        PauseScript.AddOnPauseChange(OnPause);
        // fadeOut is static, so clearing it here stops an earlier fade request from carrying into
        // a new track.
        fadeOut = false;
    }

    private void OnDestroy()
    {
        PauseScript.RemoveOnPauseChange(OnPause);
    }

    private void Update()
    {
        if(AudioPlayer.mute)
        {
            return;
        }

        if (!inGameTrack)
        {
            // At 1 unit per second, a fade from 0.5 to 0 takes half a second.
            musicSource.volume = Mathf.MoveTowards(musicSource.volume, fadeOut ? 0 : maxAudio, normalizedMovePerSecond * Time.deltaTime);
            return;
        }

        if (PlayerScript.instance != null)
        {
            musicSource.volume = Mathf.MoveTowards(musicSource.volume, fadeOut ? 0 : maxAudio, normalizedMovePerSecond * Time.deltaTime);
        }
        else if (PlayerScript.EndGameInformation.won)
        {
            musicSource.volume = Mathf.MoveTowards(musicSource.volume, 0, normalizedMovePerSecond * Time.deltaTime);

            if (musicSource.volume == 0)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            musicSource.pitch = Mathf.MoveTowards(musicSource.pitch, pitchOnLose, normalizedMovePerSecond * Time.deltaTime);
        }
    }

    private void OnPause()
    {
        // A pitch of 0 halts playback; unpausing sets it to 1, replacing any lowered lose pitch.
        musicSource.pitch = PauseScript.Paused ? 0 : 1;
    }
    private void OnDrawGizmos()
    {
        // Whenever the editor draws gizmos for it, the object logs and deletes itself.
        Debug.Log("Tovi_Helper here, deleted soundtrack from the scene, it's old and is auto added by new system ;)");

        DestroyImmediate(gameObject);
    }
}
