using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Game.Audio;
using Game.Difficulty;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Jobs
{
    // The menus and the flow between scenes: start screen (J1), pause menu (J5), restart (J6), settings (J7) and
    // music and sound (J8), driven through the host's scenes (host/Scenes/StartScreen.cs, UI.cs and the levels).
    public class MenuJobsTests
    {
        // Statics the menus rest on, as a fresh program has them.
        static void Fresh()
        {
            AudioManager._masterVolume = AudioManager._musicVolume = AudioManager.sfxVolume = 1;
            AudioPlayer.mute = false;
            GameDifficulty.gameDifficulty = DifficultyLevel.Story;
            PauseScript._Pause = false;
            LevelManager._currentLevel = LevelManager.defaultLevel;
            BackgroundManager._editorInstance = null;
        }

        static string Start(string scene, string prefs = null)
        {
            Fresh();
            return GameRun.Start(scene, prefs);
        }

        static bool SceneBuilt(string name)
        {
            return typeof(Host.Program).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Select(m => m.GetCustomAttribute<Host.SceneAttribute>())
                .Any(a => a != null && a.names != null && a.names.Contains(name));
        }

        static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }

        static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, name + " not found");
            return go.GetComponent<T>();
        }

        // J1: a click beside the buttons does nothing; Play closes the circle and loads the first level; once that
        // level is won, Play goes to the map instead; Multiplayer goes to the login screen; Quit quits.
        [Fact]
        public void StartScreenButtonsLeadToTheirScenes()
        {
            Start("StartScreen");
            GameRun.Script("0.2 click 4 2\n0.5 click 0 1.5\n0.7 dump");
            Assert.Equal("StartScreen", ActiveScene);
            Assert.True(CircleTransitionScript.instance.closing);
            GameRun.Script("1.2 dump");
            Assert.Equal("FarmLand", ActiveScene);
            Assert.Equal("FarmLand", LevelManager.currentLevel.levelName);
            Assert.Equal(LevelLoader.LevelName.MainLevel, LevelLoader.currentLevel);

            Start("StartScreen");
            GameSave.MarkLevelAsWon("FarmLand");
            GameRun.Script("0.3 click 0 1.5\n1.5 dump");
            if (SceneBuilt("Map"))
                Assert.Equal("Map", ActiveScene);
            else
                Assert.NotEqual("FarmLand", ActiveScene);

            if (SceneBuilt("LoginScreen"))
            {
                Start("StartScreen");
                GameRun.Script("0.3 click 0 0\n1.5 dump");
                Assert.Equal("LoginScreen", ActiveScene);
            }

            Start("StartScreen");
            string printed = GameRun.Script("0.3 click 6 -4\n2 dump");
            Assert.True(UnityEngine.Engine.QuitRequested);
            Assert.Contains("(Application.Quit)", printed);
        }

        // J5: Escape pauses (time stops, the menu shows), a click on the level meanwhile does nothing, the menu's
        // credits open and close, "No" keeps the level, Resume goes on; Restart/Yes loads the level again.
        [Fact]
        public void PauseMenuPausesAndItsButtonsAct()
        {
            Start("FarmLand");
            GameRun.Script("0.2 key Return\n0.5 key Escape");
            Assert.True(PauseScript.Paused);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(PauseMenu.instance.gameObject.activeInHierarchy);
            Assert.Equal("UI", PauseMenu.instance.gameObject.scene.name);

            GameRun.Script("0.1 click 0 -3\n0.2 press CreditsButton");
            Assert.True(Credits.instance.creditsPanel.activeSelf);
            GameRun.Script("0.1 press CreditsBackButton\n0.2 press RestartButton\n0.3 press RestartNoButton\n0.4 press ResumeButton");
            Assert.False(Credits.instance.creditsPanel.activeSelf);
            Assert.False(PauseScript.Paused);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PauseMenu.instance.gameObject.activeSelf);
            Assert.Equal("FarmLand", ActiveScene);

            GameObject oldCamera = GameObject.Find("Main Camera");
            GameRun.Script("0.1 key Escape\n0.2 press RestartButton\n0.3 press RestartYesButton\n1.5 dump");
            Assert.False(oldCamera);
            Assert.Equal("FarmLand", ActiveScene);
            Assert.False(PauseScript.Paused);
            Assert.True(SceneManager.GetSceneByName("UI").isLoaded);

            GameRun.Script("0.1 key Return\n0.3 key Escape\n0.4 press MapButton\n0.5 press MapYesButton\n1.5 dump");
            Assert.Equal("Map", ActiveScene);
            Assert.False(PauseScript.Paused);
            Assert.Equal("FarmLand", LevelSelectionBook.levelToLoad);

            Start("FarmLand");
            string printed = GameRun.Script("0.2 key Return\n0.5 key Escape\n0.6 press QuitButton\n1 dump");
            Assert.True(UnityEngine.Engine.QuitRequested);
            Assert.Contains("(Application.Quit)", printed);
        }

        // PauseScript keeps the time scale it found: a game sped to 0.5 goes back to 0.5, not 1; the pause menu
        // button and Escape share the same state.
        [Fact]
        public void PauseRestoresTheTimeScaleItFound()
        {
            Start("FarmLand");
            GameRun.Script("0.2 key Return");
            Time.timeScale = 0.5f;
            GameRun.Script("0.2 key Escape");
            Assert.Equal(0f, Time.timeScale);
            GameRun.Script("0.2 key Escape");
            Assert.Equal(0.5f, Time.timeScale);
            GameRun.Script("0.2 key Escape\n0.4 press ResumeButton");
            Assert.Equal(0.5f, Time.timeScale);
            Assert.False(PauseScript.Paused);
        }

        // J6: a short tap of R does nothing; holding it 0.8 s ends the game as a restart and loads the same level.
        [Fact]
        public void HoldingRRestartsTheLevel()
        {
            Start("FarmLand");
            GameRun.Script("0.2 key Return\n0.5 down R\n0.8 up R\n1.5 dump");
            PlayerScript first = PlayerScript.instance;
            Assert.True(first);
            Assert.True(PlayerScript.inGame);

            int ended = 0;
            PlayerScript.AddOnLevelEnd(() => { if (PlayerScript.EndGameInformation.endReason == PlayerScript.GameEndReason.Restart) ended++; });
            GameRun.Script("0.1 down R\n1.2 up R\n2 dump");
            Assert.Equal(1, ended);
            Assert.Equal("FarmLand", ActiveScene);
            Assert.True(PlayerScript.instance && PlayerScript.instance != first);
        }

        // J6 from the other entries: UnitControl.Restart reloads at once (no circle), StarVisualizer.Restart through it.
        [Fact]
        public void RestartEntriesReloadTheCurrentLevel()
        {
            Start("FarmLand");
            GameRun.Script("0.2 key Return");
            GameObject oldCamera = GameObject.Find("Main Camera");
            UnitControl.instance.Restart();
            GameRun.Script("0.1 dump");
            Assert.False(oldCamera);
            Assert.Equal("FarmLand", ActiveScene);

            oldCamera = GameObject.Find("Main Camera");
            GameObject stars = new GameObject("Stars");
            stars.SetActive(false);
            stars.AddComponent<StarVisualizer>().Restart();
            GameRun.Script("1.2 dump");
            Assert.False(oldCamera);
            Assert.Equal("FarmLand", ActiveScene);
        }

        // J7: the sliders set master/music/effects volumes; they are saved and a second start of the program with
        // the same prefs file reads them back (volumes and sliders).
        [Fact]
        public void VolumesAreSavedAndReadBackOnTheNextStart()
        {
            string prefs = Start("StartScreen");
            GameRun.Script("0.2 click -6 -4\n0.4 slide MasterVolume 0.3\n0.5 slide MusicVolume 0.5\n0.6 slide SFXVolume 0.2");
            Assert.Equal(0.3f, AudioManager.masterVolume);
            Assert.Equal(0.3f, AudioListener.volume);
            Assert.Equal(0.2f, AudioManager.sfxVolume);
            GameRun.Script("1.8 dump");
            Assert.Equal(BackgroundMusic.baseVolume * 0.5f * BackgroundMusic.targetVolume, BackgroundMusic.audioSource.volume, 3);
            GameRun.Script("0.1 click 6 -4");
            UnityEngine.Engine.Shutdown();
            Assert.Contains("MasterVolume: \t0.3", File.ReadAllText(prefs));

            Start("StartScreen", prefs);
            Assert.Equal(0.3f, AudioManager.masterVolume);
            Assert.Equal(0.5f, AudioManager.musicVolume);
            Assert.Equal(0.2f, AudioManager.sfxVolume);
            GameRun.Script("0.2 click -6 -4\n0.3 dump");
            Assert.Equal(0.3f, Find<UnityEngine.UI.Slider>("MasterVolume").value, 3);
            Assert.Equal(0.5f, Find<UnityEngine.UI.Slider>("MusicVolume").value, 3);
        }

        // J7: the mute button toggles AudioPlayer.mute and its sprite; sources with an AudioPlayer go silent.
        [Fact]
        public void MuteButtonTogglesMute()
        {
            Start("StartScreen");
            AudioSource source = new GameObject("Jingle").AddComponent<AudioSource>();
            source.volume = 0.8f;
            source.gameObject.AddComponent<AudioPlayer>();
            GameRun.Script("0.2 press MuteButton");
            Assert.True(AudioPlayer.mute);
            Assert.Equal(0f, source.volume);
            Assert.Equal("Muted", Find<UnityEngine.UI.Image>("MuteButton").sprite.name);
            GameRun.Script("0.2 press MuteButton");
            Assert.False(AudioPlayer.mute);
            Assert.Equal(0.8f, source.volume);
            Assert.Equal("UnMuted", Find<UnityEngine.UI.Image>("MuteButton").sprite.name);
        }

        // J7: Left/Right cycle the four difficulties (Unfair wraps to Easy and back), the explainer reads the
        // chosen one once a game was started, and the chosen difficulty sets the level's spawner.
        [Fact]
        public void DifficultyCyclesAndTheLevelReadsIt()
        {
            Start("StartScreen");
            GameRun.Script("0.2 click -6 -4\n0.3 press DifficultyRight");
            Assert.Equal(DifficultyLevel.Medium, GameDifficulty.gameDifficulty);
            GameRun.Script("0.1 press DifficultyLeft\n0.2 press DifficultyLeft");
            Assert.Equal(DifficultyLevel.Unfair, GameDifficulty.gameDifficulty);
            GameRun.Script("0.1 press DifficultyRight\n0.2 press DifficultyRight\n0.3 press DifficultyRight");
            Assert.Equal(DifficultyLevel.Hard, GameDifficulty.gameDifficulty);
            GameRun.Script("1.5 dump");
            Assert.Equal(Find<RectTransform>("Difficulty").position.x, Find<RectTransform>("Hard").position.x, 1);

            GameRun.Script("0.1 click 0 1.5\n1.5 dump");
            Assert.Equal("FarmLand", ActiveScene);
            Assert.Equal(3, Game.AI.Farm.difficulityIndex);
            Assert.True(PlayerPrefs.HasKey(DifficultyExplainer.PlayerPrefsBoolName));

            GameRun.Script("0.1 key Return\n0.3 key Escape\n0.4 press SettingsButton\n0.6 press DifficultyRight\n0.8 dump");
            Assert.Equal(DifficultyLevel.Unfair, GameDifficulty.gameDifficulty);
            DifficultyExplainer explainer = Find<DifficultyExplainer>("DifficultyExplainer");
            Assert.True(explainer.enabled);
            Assert.Equal(explainer.difficultyTexts[3].ToUpper(), explainer.text.text);
        }

        // J8: the music clip follows the scene and world (intro on the start screen, the first world's song in a
        // level, the cave and snow songs in levels on those worlds' quest-book pages); a click plays through the
        // effects pool at the saved volume; the pausable pools hold their pitch at 0 while paused.
        [Fact]
        public void MusicFollowsTheSceneAndEffectsFollowThePause()
        {
            Start("StartScreen");
            GameRun.Script("0.3 dump");
            Assert.Equal("Intro", BackgroundMusic.audioSource.clip.name);
            Assert.True(BackgroundMusic.audioSource.isPlaying);

            AudioManager.sfxVolume = 0.4f;
            GameRun.Script("0.2 click 0 1.5\n1.5 dump");
            Assert.Equal("FarmLand", ActiveScene);
            Assert.Equal("Background", BackgroundMusic.audioSource.clip.name);

            GameRun.Script("0.1 key Return\n0.3 key Escape");
            AudioSource click = OtherSFX.audioPool.audioPool.Take(OtherSFX.audioPool.nextUsable).Last();
            Assert.Equal("buttonclick", click.clip.name);
            Assert.Equal(0.5f * 0.4f, click.volume, 3);

            GameRun.Script("0.1 key Escape");
            BunnyAudio.PlayBunnyPop(0);
            AudioSource pop = BunnyAudio.audioPool.audioPool[BunnyAudio.audioPool.nextUsable - 1];
            float pitch = pop.pitch;
            GameRun.Script("0.1 key Escape");
            Assert.Equal(0f, pop.pitch);
            GameRun.Script("0.1 key Escape");
            Assert.Equal(pitch, pop.pitch);

            // A level on the quest book's cave page plays the cave song, one on the snow page the snow song.
            Start("Agustisne's Cave");
            GameRun.Script("0.3 dump");
            Assert.Equal("CaveThemeSong", BackgroundMusic.audioSource.clip.name);
            Start("Frost Fire");
            GameRun.Script("0.3 dump");
            Assert.Equal("Elfonk", BackgroundMusic.audioSource.clip.name);
        }

        // J8: loose clips: SoundEffects plays effects through the effects pool and unit lines through the voice pool
        // at the effects volume (no clip: nothing); DestroyOnPlayStop plays and goes away when done; the sound
        // queue gives its source back and plays the death announcement.
        [Fact]
        public void LooseClipsPlayThroughTheirPools()
        {
            Start("StartScreen");
            AudioManager.sfxVolume = 0.5f;
            AudioClip clip = Resources.Load<AudioClip>("Audio/Test/Clip");
            int used = OtherSFX.audioPool.nextUsable;
            SoundEffects.Play(null, true);
            Assert.Equal(used, OtherSFX.audioPool.nextUsable);
            SoundEffects.Play(clip, true, 0.8f);
            AudioSource source = OtherSFX.audioPool.audioPool[OtherSFX.audioPool.nextUsable - 1];
            Assert.Same(clip, source.clip);
            Assert.Equal(0.4f, source.volume, 3);
            Assert.True(source.isPlaying);
            SoundEffects.Play(clip, false);
            Assert.Same(clip, UnitVoiceAudio.audioPool.audioPool[0].clip);
            SoundEffects.PlaySwordSFX(Vector3.zero);
            Assert.True(UnitSFXAudio.audioPool.nextUsable > 0);

            DestroyOnPlayStop.PlayClip(clip, 0.7f);
            GameRun.Script("0.1 dump");
            DestroyOnPlayStop player = UnityEngine.Object.FindObjectOfType<DestroyOnPlayStop>();
            Assert.True(player && player.source.isPlaying);
            Assert.Equal(0.7f, player.source.volume);
            GameRun.Script("1.2 dump");
            Assert.False(player);

            SoundQueueCaller.PlayDeathAnnouncement(Vector3.zero);
            AudioSource queued = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name.Contains("MagicWheatDeath"));
            GameRun.Script("1.2 dump");
            Assert.Contains(queued, SoundQueueCaller.Clips.availableAudioSources);
            SoundQueueCaller.PlayWheatWarning(Vector3.zero);
            Assert.True(queued.isPlaying);
        }
    }
}
