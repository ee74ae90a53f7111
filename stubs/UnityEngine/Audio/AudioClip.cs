// Stand-in for the Unity engine API: AudioClip (length and load state; no samples are decoded). Plain .NET code, not Unity.

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float clipLength = 1f;
        int clipFrequency = 44100;
        bool loaded = true;

        // Placeholder for Resources: one second long.
        internal AudioClip() { }

        public float length { get { return clipLength; } }
        public int frequency { get { return clipFrequency; } }
        public int samples { get { return (int)(clipLength * clipFrequency); } }

        public bool LoadAudioData()
        {
            loaded = true;
            return true;
        }

        public bool UnloadAudioData()
        {
            loaded = false;
            return true;
        }

        internal bool IsLoaded { get { return loaded; } }
    }
}
