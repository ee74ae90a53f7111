/*
 * Plays one-shot gameplay, unit and menu sound effects through one ten-source pool that is neither
 * positional nor pausable. Intialize loads the clips once from Resources. Each Play method asks
 * the pool for a source, using either one fixed clip or a random pick from an array. It then sets
 * that source's volume to a fixed multiplier of AudioManager.sfxVolume. Most gameplay callers
 * supply an x position that goes to the pool, while menu and login sounds pass 0. Update only
 * forwards the frame tick to the pool.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;

namespace Game.Audio
{
    public static class OtherSFX
    {
        /// <summary>
        /// This is the multiplier for most effects; the quieter sounds write 0.8, 0.5, 0.4 or 0.25
        /// inline instead.
        /// </summary>
        public const float baseVolume = 1.0f;

        /// <summary>
        /// This stays null until Intialize runs. Every Play method dereferences it and the source
        /// it returns, so calling one first throws.
        /// </summary>
        public static AudioPool audioPool;

        public static AudioClip bombExplode;

        public static AudioClip bunniesMySpawn;
        public static AudioClip bunniesEnemySpawn;
        public static AudioClip portalBunnyIn;
        public static AudioClip portalBunnyOut;
        public static AudioClip portalPlacement;

        public static AudioClip rageRecieved;

        /// <summary>
        /// Array fields hold every clip found in a Resources folder and feed random picks; single
        /// fields hold one clip that plays every time.
        /// </summary>
        public static AudioClip[] witchRowSpawn;
        public static AudioClip[] witchTransformation;

        public static AudioClip[] choboSwallow;
        public static AudioClip[] choboSpit;
        public static AudioClip[] cowOnMilk;
        public static AudioClip[] motherBunnyFart;

        public static AudioClip[] giantJump;
        public static AudioClip[] giantStomp;
        public static AudioClip[] giantMelts;
        public static AudioClip[] giantDeathLines;
        public static AudioClip[] fanTurnedOn;

        public static AudioClip upgrade;

        public static AudioClip[] springFire;

        public static AudioClip bridgePuechase;

        public static AudioClip noMoney;

        public static AudioClip uiButton;

        public static AudioClip gameUIBUtton;

        public static AudioClip uiWorldChoiceButton;

        public static AudioClip uiWorldUnlock;

        public static AudioClip[] builderSpawnedBlock;

        public static AudioClip builderCancelBuild;

        public static AudioClip loginScreenCountdown;
        public static AudioClip loginScreenLongerCountdown;
        public static AudioClip loginScreenReadyBranchesIn;
        public static AudioClip loginScreenReadyBranchesOut;
        public static AudioClip loginScreenLoadingDoorClose;
        public static AudioClip loginScreenLoadingDoorRotate;
        public static AudioClip loginScreenLoadingDoorBang;

        public static void PlayBombExplosion(float xPos)
        {
            // Volume is set after PlayClip returns, so it replaces whatever the pool gave the
            // source. At sfxVolume 0.7 this plays at 0.7.
            AudioSource source = audioPool.PlayClip(bombExplode, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayBunniesMySpawn(float xPos)
        {
            // Your own spawns play at full effects volume, four times the level of enemy spawns.
            AudioSource source = audioPool.PlayClip(bunniesMySpawn, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayBunniesEnemySpawn(float xPos)
        {
            AudioSource source = audioPool.PlayClip(bunniesEnemySpawn, xPos);
            // Enemy spawns play at a quarter of effects volume: sfxVolume 0.8 gives 0.2.
            source.volume = 0.25f * AudioManager.sfxVolume;
        }

        public static void PlayBunniesPortalIn(float xPos)
        {
            AudioSource source = audioPool.PlayClip(portalBunnyIn, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }
        public static void PlayRageRecieved()
        {
            // This sound takes no position from the caller, so it plays at the camera's x.
            AudioSource source = audioPool.PlayClip(rageRecieved,
                CameraScript.instance.transform.position.x);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayBunniesPortalOut(float xPos)
        {
            AudioSource source = audioPool.PlayClip(portalBunnyOut, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayPortalPlacement(float xPos)
        {
            AudioSource source = audioPool.PlayClip(portalPlacement, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }


        public static void PlayWitchRowSpawn()
        {
            // Witch sounds take no position and pass 0, with each call picking a random clip at
            // 0.8 volume.
            AudioSource source = audioPool.PlayRandomClip(witchRowSpawn, 0);
            source.volume = 0.8f * AudioManager.sfxVolume;
        }

        public static void PlayWitchTransformation()
        {
            AudioSource source = audioPool.PlayRandomClip(witchTransformation, 0);
            source.volume = 0.8f * AudioManager.sfxVolume;
        }

        public static void PlayChoboSwallow(float xPos)
        {
            // A random swallow clip plays at 0.8 volume; sfxVolume 1 gives 0.8.
            AudioSource source = audioPool.PlayRandomClip(choboSwallow, xPos);
            source.volume = 0.8f * AudioManager.sfxVolume;
        }

        public static void PlayChoboSpit(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(choboSpit, xPos);
            source.volume = 0.8f * AudioManager.sfxVolume;
        }

        public static void PlayCowOnMilk(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(cowOnMilk, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayMotherBunnyFart(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(motherBunnyFart, xPos);
            // Three factors multiply here: baseVolume 1 × sfxVolume 0.5 × 0.7 gives 0.35.
            source.volume = baseVolume * AudioManager.sfxVolume * 0.7f;
        }

        public static void PlayGiantJump(float xPos)
        {
            // Giant jump and stomp pick a random clip on each call, so repeated actions vary;
            // melts play quieter at 0.8.
            AudioSource source = audioPool.PlayRandomClip(giantJump, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayGiantStomp(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(giantStomp, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;

        }
        public static void PlayGiantMelts(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(giantMelts, xPos);
            source.volume = 0.8f * AudioManager.sfxVolume;

        }

        public static void PlayGiantDeath(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(giantDeathLines, xPos);
            // This uses sfxVolume alone, which equals baseVolume × sfxVolume only while baseVolume
            // stays 1.
            source.volume = AudioManager.sfxVolume;
        }

        public static void PlayUpgrade(float xPos)
        {
            AudioSource source = audioPool.PlayClip(upgrade, xPos);
            // Upgrade and no-money cues both play at 0.8 of effects volume; sfxVolume 0.5 gives
            // 0.4.
            source.volume = 0.8f * AudioManager.sfxVolume;
        }

        public static void PlayBridgePurchase(float xPos)
        {
            AudioSource source = audioPool.PlayClip(bridgePuechase, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayNoMoney(float xPos)
        {
            AudioSource source = audioPool.PlayClip(noMoney, xPos);
            source.volume = 0.8f * AudioManager.sfxVolume;
        }

        public static void PlayUIButton()
        {
            // Menu clicks play at half effects volume and pass 0 as their position.
            AudioSource source = audioPool.PlayClip(uiButton, 0f);
            source.volume = 0.5f * AudioManager.sfxVolume;
        }
        public static void PlayUIWorldChoiceButton()
        {
            AudioSource source = audioPool.PlayClip(uiWorldChoiceButton, 0);
            source.volume = 0.5f * AudioManager.sfxVolume;
        }
           public static void PlayUIWorldUnlock()
        {
            AudioSource source = audioPool.PlayClip(uiWorldUnlock, 0);
            source.volume = 0.5f * AudioManager.sfxVolume;
        }
        public static void PlayGameUIButton()
        {
            AudioSource source = audioPool.PlayClip(gameUIBUtton, 0f);
            source.volume = 0.5f * AudioManager.sfxVolume;

        }

        public static void PlayBuilderSpawnedBlock(float xPos)
        {
            // A fresh random block clip plays on each placement, at full effects volume.
            AudioSource source = audioPool.PlayRandomClip(builderSpawnedBlock, xPos);

            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayBuilderCancelBuild(float xPos)
        {
            AudioSource source = audioPool.PlayClip(builderCancelBuild, 0f);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlaySpringFire(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(springFire, 0);
            // Spring and fan sounds play at 0.4 of effects volume; sfxVolume 0.5 gives 0.2.
            source.volume = AudioManager.sfxVolume * 0.4f;
        }

        public static void PlayFanTurnedOn(float xPos)
        {
            AudioSource source = audioPool.PlayRandomClip(fanTurnedOn, 0);
            source.volume = AudioManager.sfxVolume * 0.4f;
        }

        public static void PlayLoginScreenCountdown(float xPos)
        {
            AudioSource source = audioPool.PlayClip(loginScreenCountdown, 0f);
            // Both countdown clips play at 0.75: sfxVolume 0.8 gives 0.6.
            source.volume = AudioManager.sfxVolume * 0.75f;
        }
        public static void PlayLoginScreenLongerCountdown(float xPos)
        {
            AudioSource source = audioPool.PlayClip(loginScreenLongerCountdown, 0f);
            source.volume = AudioManager.sfxVolume * 0.75f;
        }

        public static void PlayReadyBranchesIn(float xPos)
        {
            AudioSource source = audioPool.PlayClip(loginScreenReadyBranchesIn, 0f);
            // The trailing × 1.0 leaves the value unchanged, so these match baseVolume ×
            // sfxVolume.
            source.volume = baseVolume * AudioManager.sfxVolume*1.0f;
        }

        public static void PlayReadyBranchesOut(float xPos)
        {
            AudioSource source = audioPool.PlayClip(loginScreenReadyBranchesOut, 0f);
            source.volume = baseVolume * AudioManager.sfxVolume*1.0f;
        }


        public static void PlayLoginScreenDoorClose()
        {
            AudioSource source = audioPool.PlayClip(loginScreenLoadingDoorClose, 0f);
            source.volume = baseVolume * AudioManager.sfxVolume*1.0f;
            Debug.Log("Close");
        }

        public static void PlayLoginScreenDoorRotate()
        {
            AudioSource source = audioPool.PlayClip(loginScreenLoadingDoorRotate, 0f);
            source.volume = baseVolume * AudioManager.sfxVolume*1.0f;
        }

        public static void PlayLoginScreenDoorBang()
        {
            AudioSource source = audioPool.PlayClip(loginScreenLoadingDoorBang, 0f);
            source.volume = baseVolume * AudioManager.sfxVolume*1.0f;
        }

        public static void PlayRandomSfx(UnityEngine.AudioClip randomsfx, float xPos)
        {
            // A clip supplied by the caller plays at half effects volume.
            AudioSource source = audioPool.PlayClip(randomsfx,0);
            source.volume = 0.5f * AudioManager.sfxVolume;
        }

        public static void Intialize()
        {
            // Later calls return here, so the pool is built and the clips are loaded only once.
            if (audioPool != null)
                return;

            // Unlike the music and end-screen pools, range is not set here, so the pool keeps
            // whatever range it starts with.
            audioPool = new AudioPool(10, baseVolume);
            audioPool.positional = false;
            audioPool.pausable = false;
          


            // Resources.Load gives one clip, or null when nothing is at the path.
            // Resources.LoadAll gives every clip under a folder as an array, which is empty when
            // the folder has none.
            bombExplode = Resources.Load<AudioClip>("Audio/SFX/Bomb/bomb");

            bunniesMySpawn = Resources.Load<AudioClip>("Audio/SFX/Bomb/Bunny spawning");
            bunniesEnemySpawn = Resources.Load<AudioClip>("Audio/SFX/Bomb/bunny incoming");
            portalBunnyIn = Resources.Load<AudioClip>("Audio/SFX/Bomb/portal catch");
            portalBunnyOut = Resources.Load<AudioClip>("Audio/SFX/Bomb/portal catch");
            portalPlacement = Resources.Load<AudioClip>("Audio/SFX/Bomb/portal catch");

            // Random-pick arrays come from LoadAll, so adding a clip file to one of these folders
            // adds it to the choices with no code change.
            witchRowSpawn = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Witch/MissileSpawn");
            witchTransformation = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Witch/Transformations");
            choboSpit = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Chobo/Spits/");
            choboSwallow = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Chobo/Swallow");
            giantJump = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Giant/JUMP/");
            giantStomp = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Giant/STOMPS/");
            giantMelts = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Giant/MELTS/");
            giantDeathLines = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Giant/Voices/Death");
            cowOnMilk = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Cow/OnMilk/");
            motherBunnyFart = Resources.LoadAll<AudioClip>("Audio/UnitVoices/MotherBunny/Fart/");


            upgrade = Resources.Load<AudioClip>("Audio/SFX/General/Upgrade/upgrade");

            bridgePuechase = Resources.Load<AudioClip>("Audio/UnitVoices/Bridge/bridgesfx");

            noMoney = Resources.Load<AudioClip>("Audio/SFX/General/nomoney");

            uiButton = Resources.Load<AudioClip>("Audio/Menus/GeneralUI/buttonclick");
            uiWorldChoiceButton = Resources.Load<AudioClip>("Audio/Menus/GeneralUI/Map/sfx_world_choice");
            uiWorldUnlock = Resources.Load<AudioClip>("Audio/Menus/GeneralUI/Map/worldUnlock");
            gameUIBUtton = Resources.Load<AudioClip>("Audio/Menus/GeneralUI/gameUIButtonClick");


            rageRecieved = Resources.Load<AudioClip>("Audio/Networking/Abilities/RAGE");

            builderSpawnedBlock = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Builder/SFX/BlockPlaced/");
            builderCancelBuild = Resources.Load<AudioClip>("Audio/UnitVoices/Builder/SFX/cancel");

            springFire = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Spring/SpringFire");

            fanTurnedOn = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Fan/TurnedOn");
            // The login-screen cues are single clips, each played unchanged by its own Play method
            // at 0.75 or full effects volume.
            loginScreenCountdown = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/TimerCounter");
            loginScreenLongerCountdown = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/LongerTimerCounter");
            loginScreenReadyBranchesIn = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/branchesIn");
            loginScreenReadyBranchesOut = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/branchesOut");
            loginScreenLoadingDoorClose = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/closegatedoor");
            loginScreenLoadingDoorRotate = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/rotatestone");
            loginScreenLoadingDoorBang = Resources.Load<AudioClip>("Audio/Networking/LoginScreen/closegatedoorBang");
        }

        public static void Update()
        {
            // This runs only after Intialize, since audioPool is null until then.
            audioPool.Update();
        }
    }
}
