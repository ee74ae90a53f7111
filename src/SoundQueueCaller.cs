/*
 * Plays a random clip from a set at a world position, on an AudioSource drawn from a shared pool.
 * New sources are created when the pool is empty, and each source returns to the pool once it
 * stops. Clips.Intialise must run first, since it creates the pool list and loads the wheat
 * warning and death clip sets.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SoundQueueCaller
{
    public static void PlayWheatWarning(Vector3 pos)
    {
        Clips.Intialise();
        PlayClip(Clips.wheatWarning, pos);
    }

    public static void PlayDeathAnnouncement(Vector3 pos)
    {
        Clips.Intialise();
        PlayClip(Clips.wheatDeathAnnouncement, pos);

        Debug.Log("Played death announcement");
    }

    public static void PlayClip(AudioClip[] clip, Vector3 pos, float volume = 1)
    {
        if (clip == null || clip.Length == 0)
        {
            return;
        }

        AudioSource source = null;

        //this generates a new one if we reach the end of the list without finding one that is currently useable
        //the loop has a limit, to stop unity from locking up if a single source doesnt get found

        for (int i = 0; i < 500; i++)
        {
            // A new source is added to the pool and then picked on the next pass of the loop.
            if (Clips.availableAudioSources.Count == 0)
            {
                source = new GameObject(string.Empty).AddComponent<AudioSource>();

                source.rolloffMode = AudioRolloffMode.Linear;
                source.maxDistance = 999999f;
                // With linear roll-off and a 5000 minimum distance, the clip stays at full volume
                // within 5000 units of the listener.
                source.minDistance = 5000f;
                Clips.availableAudioSources.Add(source);
            }
            else if (Clips.availableAudioSources[0] == null)
            {
                // Entries whose source was destroyed compare equal to null and are dropped.
                Clips.availableAudioSources.RemoveAt(0);
            }
            else
            {
                source = Clips.availableAudioSources[0];
                break;
            }
        }

        Clips.availableAudioSources.Remove(source);

        Debug.Log(clip.Length);

        // Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
        // be picked.
        source.clip = clip[Random.Range(0, clip.Length)];
        source.transform.position = pos;
        source.volume = volume;
        source.Play();

        // The source goes back to the pool once the clip has played.
        Game.Audio.AudioManager.Intialize();
        Game.Audio.AudioManager.instance.StartCoroutine(ReturnWhenStopped(source));
    }

    static System.Collections.IEnumerator ReturnWhenStopped(AudioSource source)
    {
        // The wait also ends if the source is destroyed, and a later call then drops that entry as
        // null.
        yield return new WaitWhile(() => source && source.isPlaying);
        Clips.availableAudioSources.Add(source);
    }

    public static class Clips
    {
        private static bool intialised;
        public static AudioClip[] wheatWarning;
        public static AudioClip[] wheatDeathAnnouncement;

        public static List<AudioSource> availableAudioSources;

        public static void Intialise()
        {
            // Later calls return here, keeping the pool list and the loaded clips.
            if(intialised)
            {
                return;
            }
            intialised = true;

            availableAudioSources = new List<AudioSource>();

            wheatWarning = Resources.LoadAll<AudioClip>("AudioFiles/AudioFiles/MagicWheatWarning/");
            wheatDeathAnnouncement = Resources.LoadAll<AudioClip>("AudioFiles/AudioFiles/MagicWheatDeath/");
        }
    }
}
