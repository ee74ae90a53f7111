/*
 * Chooses one looping music track for each scene or world and eases its pitch and volume toward
 * targets every frame. Intialize builds a one-source pool, loads the tracks and hooks level
 * events. Each level change starts SwitchClipNextFrame on AudioManager's coroutine runner; it
 * picks a MusicClip, swaps the source clip only when it differs, and sets targetPitch and
 * targetVolume. Update then moves the live values toward those targets, so OnEnd and the
 * end-screen sounds change the music only by writing the targets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Audio
{
	public static class BackgroundMusic
	{
		public const float baseVolume = 0.6f;
		public const float baseRange = 100000f;

		public const float pitchTransitionTime = 0.2f;
		public const float volumeTransitionTime = 1f;

		public static float _startTime;
		public static float startTime{
			get => _startTime;
			set{
				audioSource.time = _startTime;
				_startTime = value;
			}
		}

		public static AudioPool audioPool;
		public static AudioSource audioSource;

		public static MusicClip introClip;
		public static MusicClip inFirstWorldClip;
		public static MusicClip inCaveWorldClip;
		public static MusicClip inShamanWorldClip;
		public static MusicClip inSnowWorldClip;
		public static MusicClip endGameWorldClip;

		/// <summary>
		/// Volume as a fraction of the full music level: the source holds value × baseVolume ×
		/// musicVolume, and the getter divides that back out. With musicVolume 0.5, setting 1
		/// stores 0.3, and reading gives 1 again.
		/// </summary>
		public static float currentVolume{
			get{
				return audioSource.volume / baseVolume / AudioManager.musicVolume;
			}
			set{
				audioSource.volume = value * baseVolume * AudioManager.musicVolume;
			}
		}
		
		public static float targetVolume;
		public static float targetPitch;

		public static IEnumerator SwitchClipNextFrame(){

			// Two end-of-frame waits pass before the scene name is read, so the choice follows the
			// scene that is active by then, not at the call.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			string sceneName = SceneManager.GetActiveScene().name;
			
			
			bool introScene = sceneName == LevelLoader.LevelStringName(LevelLoader.LevelName.StartScreen) 
				|| sceneName == LevelLoader.LevelStringName(LevelLoader.LevelName.LoginScreen);


			// Scene checks come before world checks, so the intro, login and "EndGame" scenes
			// override whatever bgWorldType holds.
			MusicClip clip;
			if(introScene){

				clip =  introClip;
			}else if(sceneName == "EndGame"){
				clip = endGameWorldClip;
			}else if(
				BackgroundManager.bgWorldType == WorldType.CaveWorld
				|| BackgroundManager.bgWorldType == WorldType.MountainWorld
				){
				
				clip =  inCaveWorldClip;
			}else if(BackgroundManager.bgWorldType == WorldType.SnowWorld){
				
				clip =  inSnowWorldClip;
			}else if(
				BackgroundManager.bgWorldType == WorldType.ShamanJungleWorld
				|| BackgroundManager.bgWorldType == WorldType.ShamanTempleWorld
			){
				clip = inShamanWorldClip;
			}else{

				clip =  inFirstWorldClip;
			}

			// The clip is replaced only when it differs, so a track keeps playing without a
			// restart across levels of the same world.
			if(audioSource.clip != clip.clip){
				audioSource.clip = clip.clip;
				audioSource.time = startTime;
			}

			// Resetting pitch to 1 undoes the lowered pitch set by OnEnd. On the login screen the
			// target is halved, so the intro's 1 becomes 0.5.
			targetPitch = 1f;
			targetVolume = LevelLoader.LevelStringName(LevelLoader.LevelName.LoginScreen) != sceneName
				? clip.volumeMod
				: clip.volumeMod * 0.5f;

			if(!audioSource.isPlaying){
				audioSource.Play();
			}
		}

		public static void OnLevelLoad(){

			AudioManager.instance.StartCoroutine(SwitchClipNextFrame());
		}


		public static void OnStart(){

		}
		public static void OnEnd(){
			
			if(!PlayerScript.EndGameInformation.won){
				targetPitch = 0.62f;
			}
		}

		public static void Intialize()
		{
			if(audioPool != null)
				return;
			audioPool = new AudioPool(1, baseVolume);
			audioPool.autoRemoveStopped = false;
			audioPool.range = baseRange;
			audioPool.positional = false;
			audioPool.pausable = false;
			audioPool.autoRemoveStopped = false;


			audioSource = audioPool.GetNext();
			audioSource.loop = true;
			
			introClip = new MusicClip(Resources.Load<AudioClip>("Audio/Music/Intro"), 1);
			inFirstWorldClip = new MusicClip(Resources.Load<AudioClip>("Audio/Music/Background"), 1);
			inCaveWorldClip = new MusicClip(Resources.Load<AudioClip>("Audio/Music/CaveThemeSong"), 0.85f);
			inShamanWorldClip = new MusicClip(Resources.Load<AudioClip>("Audio/Music/ShamanLands"), 0.85f);
			inSnowWorldClip = new MusicClip(Resources.Load<AudioClip>("Audio/Music/Elfonk"), 0.85f);
			endGameWorldClip = new MusicClip(Resources.Load<AudioClip>("Audio/Music/EndGame"), 0.85f);


			PlayerScript.AddOnLevelStart(OnStart);
			PlayerScript.AddOnLevelEnd(OnEnd);
			LevelLoader.AddOnLevelChange(OnLevelLoad);
			
			// Runs once directly, so the scene already loaded when this is called also gets its
			// track.
			OnLevelLoad();
			OnStart();

		}

		public static void Update()
		{
			audioPool.Update();
			

			// MoveTowards caps each step, so pitch changes at 1/0.2 = 5 units per second (1 to
			// 0.62 takes about 0.08 s) and volume at 1 unit per second. Unscaled time keeps both
			// moving when the time scale is 0.
			audioSource.pitch = Mathf.MoveTowards(audioSource.pitch, targetPitch, Time.unscaledDeltaTime / pitchTransitionTime);
			
			currentVolume = Mathf.MoveTowards(currentVolume, targetVolume, Time.unscaledDeltaTime / volumeTransitionTime);
		}



		/// <summary>
		/// Pairs a clip with a per-track multiplier that SwitchClipNextFrame copies into
		/// targetVolume; cave, shaman, snow and end-game tracks use 0.85.
		/// </summary>
		public class MusicClip
		{
			public AudioClip clip;
			public float volumeMod = 1;

			public MusicClip(AudioClip clip, float volumeMod)
			{
				this.clip = clip;
				this.volumeMod = volumeMod;
			}
		}
	}
}
