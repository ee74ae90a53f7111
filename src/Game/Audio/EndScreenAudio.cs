/*
 * Plays one-shot end-of-round and end-screen sounds from a ten-source, non-positional pool. Each
 * sound plays at a fixed multiplier of the effects volume, and most are placed at the camera's x
 * position. Intialize must run before any Play method, since each one uses audioPool and the
 * source it returns. The four unit-voice methods also duck the background music by writing
 * BackgroundMusic.targetVolume. They then start a coroutine that waits on the shared
 * queenPartySource field before setting the target back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;

namespace Game.Audio
{
	public static class EndScreenAudio
	{
		public const float baseVolume = 1.0f;
		public const float baseRange = 100000f;
		
		public static AudioPool audioPool;

		public static AudioClip multiplayerWinningClip;
		public static AudioClip multiplayerLosingClip;

		public static AudioClip[] multiplayerRoundCountDown;
		public static AudioClip[] medalClips;
		public static AudioClip[] victoryClips;

		public static AudioClip[] fireWorkClips;
		public static AudioClip[] flagClips;

		public static AudioClip[] princessPartyClips;
		public static AudioClip[] cowVictoryClips;
		public static AudioClip[] carrotAppearingClips;

		public static AudioClip[] nomnomVictoryClips;
		public static AudioClip[] nomnomDefeatClips;

		/// <summary>
		/// Holds the latest voice source started by a ducking method. Every waiting coroutine reads
		/// this field, so starting a newer voice makes all earlier coroutines wait on it as well.
		/// </summary>
		static AudioSource queenPartySource;

		public static void PlayMultiplayerRoundCountDown()
		{

			// The countdown plays at 0.8 of effects volume; with sfxVolume 0.5 the source gets
			// 0.4.
			AudioSource source = audioPool.PlayRandomClip(multiplayerRoundCountDown, CameraScript.instance.transform.position.x);
			source.volume = 0.8f * AudioManager.sfxVolume;
		}

		public static void PlayWinningMultiplayerClip()
		{

			AudioSource source = audioPool.PlayClip(multiplayerWinningClip, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayLosingMultiplayerClip()
		{

			AudioSource source = audioPool.PlayClip(multiplayerLosingClip, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayMedalSound(int index)
		{
			// Out-of-range indices snap to the nearest valid one: with three clips, 5 plays clip 2
			// and -1 plays clip 0. The index - 1 offset puts clip 0 one unit left of the camera,
			// clip 1 on it and clip 2 one unit right.
			index = Mathf.Clamp(index, 0, medalClips.Length - 1);
			AudioSource source = audioPool.PlayClip(medalClips[index], CameraScript.instance.transform.position.x + index - 1);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayFireworksSound(int index)
		{
			// Indices at or past the array length play nothing, unlike medals, which clamp.
			if(index >= fireWorkClips.Length)
				return;

			AudioSource source = audioPool.PlayClip(fireWorkClips[index], CameraScript.instance.transform.position.x + index - 1);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayFlagSound(int index)
		{
			if(index >= flagClips.Length)
				return;

			AudioSource source = audioPool.PlayClip(flagClips[index], CameraScript.instance.transform.position.x + index - 1);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayVictorySound(bool superVictory)
		{
			// When superVictory is true, at least two clips must be loaded, since index 1 is read.
			AudioSource source = audioPool.PlayClip(victoryClips[superVictory ? 1 : 0], CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayCarrotAppearingSound()
		{
			AudioSource source = audioPool.PlayRandomClip(carrotAppearingClips, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;
		}

		public static void PlayPrincessParty()
		{
			// A random clip from the folder is played, and its source is stored so
			// ReIncreaseMusicOnQueenParty can watch it.
			AudioSource source = audioPool.PlayRandomClip(princessPartyClips, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;

			queenPartySource = source;
			
			// BackgroundMusic.Update picks up the 0.1 target and fades toward it at 1 unit per
			// second, so dropping from 1 takes 0.9 s.
			BackgroundMusic.targetVolume = 0.1f;
			AudioManager.instance.StartCoroutine(ReIncreaseMusicOnQueenParty());
		}

		public static void PlayCowVictory()
		{
			AudioSource source = audioPool.PlayRandomClip(cowVictoryClips, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;

			queenPartySource = source;
			
			BackgroundMusic.targetVolume = 0.1f;
			AudioManager.instance.StartCoroutine(ReIncreaseMusicOnQueenParty());
		}

		public static void PlayNomNomVictory()
		{
			AudioSource source = audioPool.PlayRandomClip(nomnomVictoryClips, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;

			queenPartySource = source;
			
			BackgroundMusic.targetVolume = 0.1f;
			AudioManager.instance.StartCoroutine(ReIncreaseMusicOnQueenParty());
		}

		public static void PlayNomNomDefeat()
		{
			AudioSource source = audioPool.PlayRandomClip(nomnomDefeatClips, CameraScript.instance.transform.position.x);
			source.volume = baseVolume * AudioManager.sfxVolume;

			queenPartySource = source;
			
			BackgroundMusic.targetVolume = 0.1f;
			AudioManager.instance.StartCoroutine(ReIncreaseMusicOnQueenParty());
		}

		public static IEnumerator ReIncreaseMusicOnQueenParty()
		{
			// The loop checks once per frame and exits when the watched source stops playing or
			// compares equal to null, which Unity also reports for a destroyed object.
			while(queenPartySource != null && queenPartySource.isPlaying)
			{
				yield return null;
			}

			// BackgroundMusic.Update then raises the music back toward 1 at the same rate it faded
			// down.
			BackgroundMusic.targetVolume = 1f;
		}

		public static void Intialize()
		{
			// Later calls return here, so the pool is built and the clips are loaded only once.
			if(audioPool != null)
				return;

			// Set up like the music pool, but with ten sources and baseVolume 1.
			audioPool = new AudioPool(10, baseVolume);
			audioPool.pausable = false;
			audioPool.range = baseRange;
			audioPool.positional = false;

			medalClips = Resources.LoadAll<AudioClip>("Audio/Menus/EndScreenMedals");
			fireWorkClips = Resources.LoadAll<AudioClip>("Audio/Menus/EndScreen/FireWorks");
			flagClips = Resources.LoadAll<AudioClip>("Audio/Menus/EndScreen/Flag");
			victoryClips = Resources.LoadAll<AudioClip>("Audio/Menus/WinScreenSound");
			princessPartyClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/OnParty");
			cowVictoryClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Cow/OnVictory");
			nomnomVictoryClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/NomNom/OnVictory");
			nomnomDefeatClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/NomNom/OnLose");

			multiplayerWinningClip = Resources.Load<AudioClip>("Audio/Networking/EndSounds/MP Win");
			multiplayerLosingClip = Resources.Load<AudioClip>("Audio/Networking/EndSounds/MP lose");

			multiplayerRoundCountDown = Resources.LoadAll<AudioClip>("Audio/Networking/RoundCountDown");
			carrotAppearingClips = Resources.LoadAll<AudioClip>("Audio/Networking/EndSounds/CarrotAppearing");
		}

		public static void Update()
		{
			audioPool.Update();
		}
	}
}
