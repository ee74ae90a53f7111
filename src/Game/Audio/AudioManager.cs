/*
 * Creates one persistent audio manager on the first Intialize call, sets up every audio pool and
 * loads the saved volumes. Each frame it then moves its listener with the camera and ticks each
 * pool's Update. Its volume properties push new values straight to the listener and the music
 * pool.
 */
using Game.STATICS;
using UnityEngine;


namespace Game.Audio
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager instance;
        public static AudioListener listner;

        /// <summary>
        /// Setting this also sets AudioListener.volume, the global gain; writing _masterVolume
        /// directly skips that.
        /// </summary>
        public static float masterVolume
        {
            get { return _masterVolume; }
            set 
            { 
                _masterVolume = value;
                AudioListener.volume = _masterVolume;
            }
        }
        /// <summary>
        /// The setter reads BackgroundMusic.audioPool, so in Intialize it runs only after
        /// BackgroundMusic.Intialize.
        /// </summary>
        public static float musicVolume
        {
            get { return _musicVolume; }
            set 
            { 
                _musicVolume = value;
                BackgroundMusic.audioPool.volume = _musicVolume;
            }
        }
        public static float _masterVolume = 1;
        public static float _musicVolume = 1;
        public static float sfxVolume = 1;

        public static void Intialize()
        {
            // Repeat calls return here, so the pools and saved volumes load once per manager.
            if (instance)
            {
                return;
            }

            // AddComponent runs Awake at once, which sets instance and creates the listener before
            // the pools start.
            instance = new GameObject("AudioManager").AddComponent<AudioManager>();

            UnitVoiceAudio.Intialize();
            BunnyAudio.Intialize();
            UnitSFXAudio.Intialize();
            OtherSFX.Intialize();
            EndScreenAudio.Intialize();
            BackgroundMusic.Intialize();
            GeneralCallOuts.Intialize();
            CutsceneAudio.Intialize();
            ContinuousUnitSFXAudio.Intialize();
            LowPriorityUnitNoises.Intialize();

            masterVolume = GameSave.GetMasterVolume();
            sfxVolume = GameSave.GetSFXVolume();
            musicVolume = GameSave.GetMusicVolume();
        }

        private void Awake()
        {
            instance = this;
            listner = new GameObject("listner").AddComponent<AudioListener>();
            listner.transform.SetParent(transform);

            transform.position = Vector3.zero;
            // The manager survives scene loads, so the instance check above keeps it single.
            DontDestroyOnLoad(gameObject);

            LevelLoader.AddOnLevelChange(OnLevelLoad);
        }

        private void Start()
        {

        }

        private void Update()
        {
            if (OrthoSize.instance)
            {
                // The listener follows the camera's x and y, while its z stays pinned at -1.5.
                listner.transform.SetXY(OrthoSize.instance.transform.position);
                transform.SetLocalY(OrthoSize.instance.transform.position.y + 1);
            }
            listner.transform.SetZ(-1.5f);

            UnitVoiceAudio.Update();
            BunnyAudio.Update();
            OtherSFX.Update();
            EndScreenAudio.Update();
            BackgroundMusic.Update();
            GeneralCallOuts.Update();
            UnitSFXAudio.Update();
            CutsceneAudio.Update();
            ContinuousUnitSFXAudio.Update();
            LowPriorityUnitNoises.Update();
        }

        private void OnLevelLoad()
        {

        }
    }
}
