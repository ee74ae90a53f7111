/*
 * Plays unit voice lines through a one-source pool with a range of 75, at the caller's x position
 * and scaled by AudioManager.sfxVolume. Each line is a random clip from a folder loaded once by
 * Intialize. Spawn, carrot death, NomNom eating and princess nearby lines first check
 * GeneralCallOuts' pool and return silently while it reports Busy. Death, attack, builder, cannon,
 * shaman, cow and doubler lines skip that check. Intialize must run before any Play call or
 * Update. GeneralCallOuts must be initialized as well, since the gated lines read its pool.
 */
using UnityEngine;

namespace Game.Audio
{
    public static class UnitVoiceAudio
    {
        public const float baseVolume = 1;
        public const float baseRange = 75;
        public static AudioPool audioPool;
        public static AudioClip[] soldierSpawnClips;
        public static AudioClip[] farmerSpawnClips;
        public static AudioClip[] crystalMinerSpawnClips;
        public static AudioClip[] archerSpawnClips;
        public static AudioClip[] carrotSpawnClips;
        public static AudioClip[] carrotDeathClips;
        public static AudioClip[] princessSpawnClips;
        public static AudioClip[] princessDeathClips;
        public static AudioClip[] cannonGuyFireQueue;
        public static AudioClip[] builderBuild;
        public static AudioClip[] nomnomEating;
        public static AudioClip[] bossAttack;
        public static AudioClip[] shamanLaugh;
        public static AudioClip[] princessSoldierPassingNearby;
        public static AudioClip[] princessKillingBunnyNearby;
        public static AudioClip[] princessUnderAttack;
        public static AudioClip[] cowSad;
        public static AudioClip[] doublerUsed;



        public static void PlaySoldierSpawn(float xPos)
        {
            // The Busy check comes before a clip is chosen, so a suppressed line is simply dropped
            // and nothing is kept for later.
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(soldierSpawnClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayFarmerSpawn(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(farmerSpawnClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayCrystalMinerSpawn(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(crystalMinerSpawnClips, xPos);
            // Crystal miner, archer and carrot spawn lines are scaled to 0.7, 0.75 and 0.85 of the
            // sfx volume, while most other voices play at full base volume.
            source.volume = baseVolume * AudioManager.sfxVolume * .7f;
        }

        public static void PlayArcherSpawn(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(archerSpawnClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume * .75f;
        }

        public static void PlayCarrotSpawn(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(carrotSpawnClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume * .85f;
        }

        public static void PlayCarrotDeath(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(carrotDeathClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayPrincessSpawn(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(princessSpawnClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        /// <summary>
        /// Princess death plays even while a callout is busy, unlike the princess spawn line.
        /// </summary>
        public static void PlayPrincessDeath(float xPos)
        {
            var source = audioPool.PlayRandomClip(princessDeathClips, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayCannonGuyFireQueue(float xPos)
        {
            var source = audioPool.PlayRandomClip(cannonGuyFireQueue, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayBuilderBuild(float xPos)
        {
            var source = audioPool.PlayRandomClip(builderBuild, xPos);
            float vol = baseVolume;
            // The name test reads the clip that the pool actually set on the source. Names
            // beginning with "build 4" or "build 3" play at 0.8, so "build 3b" is quieted while
            // "build 1" keeps 1.0.
            if (source.clip.name.StartsWith("build 4") || source.clip.name.StartsWith("build 3")) {
                vol *= .8f;
            }
            source.volume = vol * AudioManager.sfxVolume;
        }

        public static void PlayNomNomEating(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(nomnomEating, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayBossAttack(float xPos)
        {
            var source = audioPool.PlayRandomClip(bossAttack, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayShamanLaugh(float xPos)
        {
            var source = audioPool.PlayRandomClip(shamanLaugh, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayPrincessSoldierPassingNearby(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(princessSoldierPassingNearby, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }
        public static void PlayPrincessKillingBunnyNearby(float xPos)
        {
            if (GeneralCallOuts.audioPool.Busy) { return; }
            var source = audioPool.PlayRandomClip(princessKillingBunnyNearby, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }
        /// <summary>
        /// Being eaten is ungated, while the passing-soldier and nearby-bunny-death lines above
        /// wait out a busy callout.
        /// </summary>
        public static void PlayPrincessUnderAttack(float xPos)
        {
            var source = audioPool.PlayRandomClip(princessUnderAttack, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayCowSad(float xPos)
        {
            var source = audioPool.PlayRandomClip(cowSad, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void PlayDoublerUsed(float xPos)
        {
            var source = audioPool.PlayRandomClip(doublerUsed, xPos);
            // Doubler use plays at 0.56 of the sfx volume, the lowest factor among these voices.
            source.volume = baseVolume * AudioManager.sfxVolume * .56f;
        }

        /// <summary>
        /// Plays the clip at the caller's xPos.
        /// </summary>
        public static void PlayRandomSfx(AudioClip randomsfx, float xPos)
        {
            // Takes the exact clip passed in instead of a random pick from a folder, and has no
            // Busy check.
            var source = audioPool.PlayClip(randomsfx, xPos);
            source.volume = baseVolume * AudioManager.sfxVolume;
        }

        public static void Intialize()
        {
            // Repeat calls return here, so the arrays keep what the first call loaded.
            if(audioPool != null) return;

            // Every voice line shares this one pool and its range of 75.
            audioPool = new AudioPool(1, 1);
            audioPool.range = baseRange;

            // Each LoadAll returns every clip under its folder, so the folder's contents set how
            // many variants a voice has.
            soldierSpawnClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Soldier/OnSpawn");
            farmerSpawnClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Farmer/OnSpawn");
            crystalMinerSpawnClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/CrystalMiner/OnSpawn");
            archerSpawnClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Archer/OnSpawn");
            carrotSpawnClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Carrot/OnSpawn");
            carrotDeathClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Carrot/OnDeath");
            princessSpawnClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/OnSpawn");
            princessDeathClips = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/OnDeath");
            cannonGuyFireQueue = Resources.LoadAll<AudioClip>("Audio/UnitVoices/CannonGuy/CannonGuyFire");
            builderBuild = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Builder/WallBuilt");
            nomnomEating = Resources.LoadAll<AudioClip>("Audio/UnitVoices/NomNom/NomNom");
            bossAttack = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Shaman/Boss2Fight/OnAttack/");
            princessSoldierPassingNearby = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/PassingSoldier/");
            princessKillingBunnyNearby = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/BunnyDeathNearby/");
            princessKillingBunnyNearby = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/BunnyDeathNearby/");
            princessUnderAttack = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Princess/BeingEaten/");
            cowSad = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Cow/OnSad/");
            doublerUsed = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Doubler/DoublerUsed/");

            shamanLaugh = Resources.LoadAll<AudioClip>("Audio/UnitVoices/Shaman/ShamanLaugh/");
        }

        public static void Update()
        {
            // Forwards the tick to the pool; a call before Intialize fails on the null pool.
            audioPool.Update();
        }
    }
}
