// Stand-in for the Unity engine API: AudioListener (global volume and pause) and AudioRolloffMode. Plain .NET code, not Unity.

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2,
    }

    public sealed class AudioListener : Behaviour
    {
        static float masterVolume = 1f;
        static bool paused;

        public static float volume
        {
            get { return masterVolume; }
            set { masterVolume = value; }
        }

        // While paused, sources (other than those that ignore the listener pause) do not advance.
        public static bool pause
        {
            get { return paused; }
            set
            {
                if (paused == value) return;
                AudioSource.AdvanceAll();
                paused = value;
            }
        }

        internal static void Reset()
        {
            masterVolume = 1f;
            paused = false;
        }
    }
}
