/*
 * Loads game assets from Unity Resources folders by fixed path and hands them to callers.
 * GameObject getters return a fresh scene clone of a prefab. Sprite, Texture and Material getters
 * return the loaded asset itself, so every caller shares it. Apart from the two particle getters,
 * each getter keeps its asset in a public static field. The field is filled on the first call that
 * finds it null and reused afterwards, so a successful load is read from Resources once per run.
 * That cached state is shared by all callers without locking, and both Resources and Instantiate
 * are Unity main-thread APIs. A few getters add steps: one deactivates its prefab around cloning,
 * some pick a random or level-indexed entry from a loaded set, and one maps a string to a
 * portrait.
 */
using UnityEngine;

namespace Game.STATICS
{
    /// <summary>
    /// A static-only holder, so nothing is ever constructed. The cache fields are public: any code
    /// can read a cached asset, or assign one beforehand, and the matching getter then uses that
    /// value instead of loading. Clones made here are called with no parent or position. They
    /// appear at the scene root with the prefab's own transform and a "(Clone)" suffix on the name,
    /// and the caller must place them and later destroy them.
    /// </summary>
    public static class RESOURCE_PREFAB_CONSTANT_PATHS
    {
        #region Public Static Methods


        #region PARTICALS
        /// <summary>
        /// Resources paths are relative to a Resources folder and leave out the file extension.
        /// Spaces and punctuation must match the asset name exactly. Both paths in this region are
        /// const, so callers can reuse the same string for their own loads.
        /// </summary>
        public const string WheatParticalsPath = "LevelCreation/Animals/ParticalEffects/FeedingParticals";
        public const string AttackBloodParticalsPath = "LevelCreation/Animals/ParticalEffects/AttackBloodParticals";
        /// <summary>
        /// Unlike the cached getters below, this calls Resources.Load on every call and stores
        /// nothing. If the path finds no GameObject, Load returns null and Instantiate throws
        /// instead of returning null.
        /// </summary>
        public static GameObject GetWheatParticalSystem()
        {
            return (GameObject.Instantiate(Resources.Load<GameObject>(WheatParticalsPath)));
        }

        /// <summary>
        /// Uses the same uncached load-and-clone as GetWheatParticalSystem; the two methods differ
        /// only in the path they read.
        /// </summary>
        public static GameObject GetSoldierAttackParticalSystem()
        {
            return (GameObject.Instantiate(Resources.Load<GameObject>(AttackBloodParticalsPath)));

        }
        #endregion

        #region CREATURES
        /// <summary>
        /// Holds the prefab asset, not a live bunny, and stays null until the first GetBunny call.
        /// Unity overloads == for its objects, so a destroyed asset also compares equal to null and
        /// is loaded again.
        /// </summary>
        public static GameObject bunnyPrefab;
        public static GameObject GetBunny()
        {
            // The check runs on every call, so a failed load is not remembered. If the asset is
            // missing, the field stays null and the next call tries the path again before
            // Instantiate throws.
            if (bunnyPrefab == null)
            {
                bunnyPrefab = Resources.Load<GameObject>("Creatures/Bunny");
            }

            // Each call makes a separate clone from the one cached prefab. For example, three
            // calls give three independent bunnies, and changing one changes neither the others
            // nor the prefab.
            return (GameObject.Instantiate(bunnyPrefab));

        }

        /// <summary>
        /// This cache is separate from bunnyPrefab, so loading one of the two bunny prefabs does
        /// not load the other.
        /// </summary>
        public static GameObject queenBunnyPrefab;
        public static GameObject GetQueenBunny()
        {


            if (queenBunnyPrefab == null)
            {
                // The file name QueenBunny also appears in the visualizer path below. Resources
                // tells them apart by folder, so the two loads give different assets.
                queenBunnyPrefab = Resources.Load<GameObject>("Creatures/SpecialBunnies/QueenBunny");
            }

            return (GameObject.Instantiate(queenBunnyPrefab));

        }

        /// <summary>
        /// This prefab comes from the Networking/BGVisualizers folder and has its own cache field.
        /// A call to GetQueenBunny never fills it.
        /// </summary>
        public static GameObject queenBunnyBGVisualizerPrefab;
        public static GameObject GetQueenBunnyBGVisualizerPrefab()
        {

            // The same lazy null check as the other getters, written on one line.
            if (queenBunnyBGVisualizerPrefab == null) { queenBunnyBGVisualizerPrefab = Resources.Load<GameObject>("Creatures/Networking/BGVisualizers/QueenBunny"); }

            return (GameObject.Instantiate(queenBunnyBGVisualizerPrefab));
          
        }

        /// <summary>
        /// This is the crow prefab only. The crow sprite strips further down have their own caches,
        /// and loading this prefab does not fill them.
        /// </summary>
        public static GameObject crowPrefab;
        public static GameObject GetCrow()
        {


            if (crowPrefab == null)
            {
                crowPrefab = Resources.Load<GameObject>("Creatures/Birds/Crow");
            }

            return (GameObject.Instantiate(crowPrefab));

        }

        /// <summary>
        /// Paired with batIdleSpriteStrips and batFlyingSpriteStrip only by name. Each cache fills
        /// independently on its own getter's first call.
        /// </summary>
        public static GameObject batPrefab;
        public static GameObject GetBat()
        {


            if (batPrefab == null)
            {
                batPrefab = Resources.Load<GameObject>("Creatures/Birds/Bat");
            }

            return (GameObject.Instantiate(batPrefab));

        }
        #endregion


        #region MISC


        /// <summary>
        /// Resources.Load&lt;GameObject&gt; filters by type. The asset at this path under the
        /// Sprites folder must therefore be a prefab; a plain sprite of that name would leave the
        /// field null.
        /// </summary>
        public static GameObject quadPrefab;
        public static GameObject GetQuad()
        {


            if (quadPrefab == null)
            {
                quadPrefab = Resources.Load<GameObject>("Sprites/OtherVisual/Quad");
            }

            return (GameObject.Instantiate(quadPrefab));

        }

        /// <summary>
        /// The three range-indicator prefabs live in one folder but have separate cache fields. The
        /// first call to each getter pays its own load.
        /// </summary>
        public static GameObject rangeHighlightPrefab;

        public static GameObject GetRangeHighlight()
        {


            if (rangeHighlightPrefab == null)
            {
                // The cached prefab is shared, while each returned highlight is a separate clone
                // the caller can scale or move on its own.
                rangeHighlightPrefab = Resources.Load<GameObject>("Units/UnitStuff/FlagStuff/RangeIndicators/RangeHighlight");
            }

            return (GameObject.Instantiate(rangeHighlightPrefab));

        }


        /// <summary>
        /// Loads BombRangeIndicator, not a file named like the field; the path string decides which
        /// asset is used.
        /// </summary>
        public static GameObject bombRangeHighlightPrefab;
        public static GameObject GetBombRangeHighlight()
        {


            if (bombRangeHighlightPrefab == null)
            {
                bombRangeHighlightPrefab = Resources.Load<GameObject>("Units/UnitStuff/FlagStuff/RangeIndicators/BombRangeIndicator");
            }

            return (GameObject.Instantiate(bombRangeHighlightPrefab));

        }

        public static GameObject carrotRangeHighlightPrefab;
        public static GameObject GetCarrotRangeHighlight()
        {


            if (carrotRangeHighlightPrefab == null)
            {
                // Third indicator from the RangeIndicators folder. The three getters differ only
                // in path and field.
                carrotRangeHighlightPrefab = Resources.Load<GameObject>("Units/UnitStuff/FlagStuff/RangeIndicators/CarrotRangeHighlight");
            }

            return (GameObject.Instantiate(carrotRangeHighlightPrefab));
        }

        /// <summary>
        /// Despite having no Prefab suffix, this field holds the loaded asset. The running copy is
        /// the clone that GetUpgradeAnimation returns.
        /// </summary>
        public static GameObject upgradeAnimation;
        public static GameObject GetUpgradeAnimation()
        {


            if (upgradeAnimation == null)
            {
                upgradeAnimation = Resources.Load<GameObject>("Units/UnitStuff/FlagStuff/UpgradeAnimation");
            }

            return (GameObject.Instantiate(upgradeAnimation));

        }

        /// <summary>
        /// Corpse prefabs for the carrot person and the queen come from different unit folders.
        /// Each has its own cache.
        /// </summary>
        public static GameObject carrotCorpsePrefab;
        public static GameObject GetCarrotCorpse()
        {

            if (carrotCorpsePrefab == null)
            {
                carrotCorpsePrefab = Resources.Load<GameObject>("Units/CarrotPerson/CarrotCorpse");
            }

            return (GameObject.Instantiate(carrotCorpsePrefab));

        }

        public static GameObject queenCorpsePrefab;
        public static GameObject GetQueenCorpse()
        {

            if (queenCorpsePrefab == null)
            {

                // The queen corpse is read from the EscortPerson folder. GetQueenSign and
                // GetQueenSmellVisual use the same folder.
                queenCorpsePrefab = Resources.Load<GameObject>("Units/EscortPerson/QueenCorpse");
            }

            return (GameObject.Instantiate(queenCorpsePrefab));

        }

        public static GameObject soldierToCarrotWitchPrefab;
        /// <summary>
        /// Despite the Prefab suffix in its name, this returns a new instance. The prefab stays in
        /// soldierToCarrotWitchPrefab.
        /// </summary>
        public static GameObject GetSoldierToCarrotWitchPrefab()
        {

            if (soldierToCarrotWitchPrefab == null)
            {

                soldierToCarrotWitchPrefab = Resources.Load<GameObject>("Units/Enemies/Witch/SoldierToCarrot");
            }
        

            return (GameObject.Instantiate(soldierToCarrotWitchPrefab));

        }


        public static GameObject cowSignPrefab;
        public static GameObject GetCowSign()
        {

            if (cowSignPrefab == null)
            {

                // The file name contains a space, and the string must match it exactly for Load to
                // find the asset.
                cowSignPrefab = Resources.Load<GameObject>("Units/Cow/Cow Sign");
            }
           
            return (GameObject.Instantiate(cowSignPrefab));

        }

        public static GameObject queenSignPrefab;
        public static GameObject GetQueenSign()
        {

            if (queenSignPrefab == null)
            {

                // GetQueenSign reads the EscortSign asset. The cache field name and the file name
                // differ, and the path is what counts.
                queenSignPrefab = Resources.Load<GameObject>("Units/EscortPerson/EscortSign");
            }

            return (GameObject.Instantiate(queenSignPrefab));

        }

        /// <summary>
        /// Six cliff-visual getters, one per setting, follow with identical shape. Each cache is
        /// independent, so the first request for each setting is the one that loads.
        /// </summary>
        public static GameObject caveCliffVisualPrefab;
        public static GameObject GetCaveCliffVisuals()
        {
            if (caveCliffVisualPrefab == null)
            {
                caveCliffVisualPrefab = Resources.Load<GameObject>("Prefabs/Graphics/CaveCliffVisuals");
            }
            // The clone is returned directly, without the temporary variable used elsewhere; the
            // effect is the same.
            return GameObject.Instantiate(caveCliffVisualPrefab);
        }

        public static GameObject humanCliffVisualPrefab;
        public static GameObject GetHumanCliffVisuals()
        {
            if (humanCliffVisualPrefab == null)
            {
                humanCliffVisualPrefab = Resources.Load<GameObject>("Prefabs/Graphics/HumanCliffVisuals");
            }
            return GameObject.Instantiate(humanCliffVisualPrefab);
        }

        public static GameObject mountainCliffVisualPrefab;
        public static GameObject GetMountainCliffVisuals()
        {
            if (mountainCliffVisualPrefab == null)
            {
                mountainCliffVisualPrefab = Resources.Load<GameObject>("Prefabs/Graphics/MountainCliffVisuals");
            }
            return GameObject.Instantiate(mountainCliffVisualPrefab);
        }

        public static GameObject snowCliffVisualsPrefabs;
        public static GameObject GetSnowCliffVisuals()
        {
            if (snowCliffVisualsPrefabs == null)
            {
                snowCliffVisualsPrefabs = Resources.Load<GameObject>("Prefabs/Graphics/SnowCliffVisuals");
            }
            return GameObject.Instantiate(snowCliffVisualsPrefabs);
        }

        public static GameObject shamanJungleCliffVisualsPrefab;
        public static GameObject GetShamanJungleCliffVisualsPrefab()
        {
            if (shamanJungleCliffVisualsPrefab == null)
            {
                shamanJungleCliffVisualsPrefab = Resources.Load<GameObject>("Prefabs/Graphics/ShamanJungleCliffVisuals");
            }
            return GameObject.Instantiate(shamanJungleCliffVisualsPrefab);
        }

        public static GameObject shamanTempleCliffVisualsPrefab;
        public static GameObject GetShamanTempleCliffVisualsPrefab()
        {
            if (shamanTempleCliffVisualsPrefab == null)
            {
                shamanTempleCliffVisualsPrefab = Resources.Load<GameObject>("Prefabs/Graphics/ShamanTempleCliffVisuals");
            }
            return GameObject.Instantiate(shamanTempleCliffVisualsPrefab);
        }

        /// <summary>
        /// The lava and its glow are separate prefabs with separate caches. A caller that needs
        /// both makes two calls and gets two unrelated root objects.
        /// </summary>
        public static GameObject shamanTempleLavaPrefab;
        public static GameObject GetShamanTempleLava()
        {
            if (shamanTempleLavaPrefab == null)
            {
                shamanTempleLavaPrefab = Resources.Load<GameObject>("Prefabs/Graphics/Lava");
            }
            return GameObject.Instantiate(shamanTempleLavaPrefab);
        }

        public static GameObject shamanTempleLavaGlowPrefab;
        public static GameObject GetShamanTempleLavaGlow()
        {
            if (shamanTempleLavaGlowPrefab == null)
            {
                shamanTempleLavaGlowPrefab = Resources.Load<GameObject>("Prefabs/Graphics/LavaGlow");
            }
            return GameObject.Instantiate(shamanTempleLavaGlowPrefab);
        }

        /// <summary>
        /// The boat water prefab comes from the same Prefabs/Graphics folder as the cliff and lava
        /// visuals.
        /// </summary>
        public static GameObject boatWaterPrefab;
        public static GameObject GetBoatWater()
        {
            if (boatWaterPrefab == null)
            {
                boatWaterPrefab = Resources.Load<GameObject>("Prefabs/Graphics/Water");
            }
            return GameObject.Instantiate(boatWaterPrefab);
        }

        public static GameObject multipleFlagSelectionManger;
        /// <summary>
        /// Nothing here limits how many managers exist. Every call clones again, so a caller that
        /// wants a single one must keep the object returned the first time.
        /// </summary>
        public static GameObject GetMultipleFlagSelectionManger()
        {


            if (multipleFlagSelectionManger == null)
            {
                // The path's spelling differs from the field's. Only the path has to match the
                // asset on disk.
                multipleFlagSelectionManger = Resources.Load<GameObject>("Units/UnitStuff/FlagStuff/MutlipleSelectionManager");
            }

            return (GameObject.Instantiate(multipleFlagSelectionManger));

        }

        /// <summary>
        /// Four bridge-instance getters share the PitStuff folder. The shaman jungle one reads the
        /// ShamanBridgeInstance file.
        /// </summary>
        public static GameObject humanBridgeInstancePrefab;
        public static GameObject GetHumanBridgeInstance()
        {


            if (humanBridgeInstancePrefab == null)
            {
                humanBridgeInstancePrefab = Resources.Load<GameObject>("Structures/PitStuff/HumanBridgeInstance");
            }

            return (GameObject.Instantiate(humanBridgeInstancePrefab));

        }

        public static GameObject caveBridgeInstancePrefab;
        public static GameObject GetCaveBridgeInstance()
        {
            if (caveBridgeInstancePrefab == null)
            {
                caveBridgeInstancePrefab = Resources.Load<GameObject>("Structures/PitStuff/CaveBridgeInstance");
            }

            return (GameObject.Instantiate(caveBridgeInstancePrefab));

        }

        public static GameObject snowBridgeInstancePrefab;
        public static GameObject GetSnowBridgeInstance()
        {
            if (snowBridgeInstancePrefab == null)
            {
                snowBridgeInstancePrefab = Resources.Load<GameObject>("Structures/PitStuff/SnowBridgeInstance");
            }

            return (GameObject.Instantiate(snowBridgeInstancePrefab));

        }

        public static GameObject shamanJungleBridgePrefab;
        public static GameObject GetShamanJungleBridgeInstance()
        {


            if (shamanJungleBridgePrefab == null)
            {
                // The file name ShamanBridgeInstance differs from the method name; the path string
                // decides which asset is loaded.
                shamanJungleBridgePrefab = Resources.Load<GameObject>("Structures/PitStuff/ShamanBridgeInstance");
            }

            return (GameObject.Instantiate(shamanJungleBridgePrefab));

        }

        /// <summary>
        /// The cached pit prefab. GetDisabledPit switches it inactive for a moment during each
        /// call, so for that moment its activeSelf is false.
        /// </summary>
        public static GameObject pitPrefab;
        /// <summary>
        /// Returns a pit clone that starts inactive, so Unity runs none of its Awake or OnEnable
        /// callbacks until the caller activates it. The caller must call SetActive(true) after
        /// finishing any setup.
        /// </summary>
        public static GameObject GetDisabledPit()
        {


            if (pitPrefab == null)
            {
                pitPrefab = Resources.Load<GameObject>("Structures/PitStuff/Pit");
            }

            //Have to sleep the pit before it has instantiated
            bool oldActiveState = pitPrefab.activeSelf;
            // Instantiate copies the source's active flag, so deactivating the prefab first makes
            // the clone inactive. The original flag was saved in oldActiveState just above, so the
            // asset can be restored.
            pitPrefab.SetActive(false);


            // Whatever the prefab's saved state was, this clone has activeSelf false.
            GameObject retObj = (GameObject.Instantiate(pitPrefab));



            // Puts the prefab back so code that reads pitPrefab, or clones it elsewhere, sees its
            // original flag. Example: prefab active true, set false, inactive clone made, prefab
            // back to true, clone still false.
            pitPrefab.SetActive(oldActiveState);

            return retObj;

        }

        public static GameObject bridgeButtonPrefab;
        /// <summary>
        /// The purchasable and unpurchasable bridge buttons are two prefabs in one folder with
        /// separate caches. Choosing between them is left to the caller.
        /// </summary>
        public static GameObject GetBridgeButton()
        {

            if (bridgeButtonPrefab == null)
            {

                bridgeButtonPrefab = Resources.Load<GameObject>("Structures/PitStuff/Bridge_Button");
            }

            GameObject retObj = GameObject.Instantiate(bridgeButtonPrefab);

            return retObj;


        }

        public static GameObject bridgeUnpurchasableButtonPrefab;
        public static GameObject GetBridgeUnpurchasableButton()
        {
            if (bridgeUnpurchasableButtonPrefab == null)
            {
                bridgeUnpurchasableButtonPrefab = Resources.Load<GameObject>("Structures/PitStuff/BridgeUnpurchasableButton");
            }

            GameObject retObj = GameObject.Instantiate(bridgeUnpurchasableButtonPrefab);

            return retObj;
        }

        public static GameObject shamanBarPrefab;
        public static GameObject GetShamanBar()
        {


            if (shamanBarPrefab == null)
            {
                // The shaman bar is read from the LevelCreation/Game folder rather than the GUI
                // prefabs used by the cinematic getters.
                shamanBarPrefab = Resources.Load<GameObject>("LevelCreation/Game/ShamanBar");
            }

            GameObject retObj = GameObject.Instantiate(shamanBarPrefab);

            return retObj;

        }

        public static GameObject actionCutoffPrefab;
        public static GameObject GetActionCutoff()
        {


            if (actionCutoffPrefab == null)
            {
                // One of three prefabs under Prefabs/GUI/Cinematics; GetDialogueCanvas and
                // GetCinematicMusicManager load the other two.
                actionCutoffPrefab = Resources.Load<GameObject>("Prefabs/GUI/Cinematics/ActionCutoff");
            }

            GameObject retObj = GameObject.Instantiate(actionCutoffPrefab);

            return retObj;

        }

        public static GameObject confettiHandlerPrefab;
        public static GameObject GetConfettiHandler()
        {


            if (confettiHandlerPrefab == null)
            {
                // The confetti handler and the snow handler come from Prefabs/Graphics. Each call
                // creates another handler object.
                confettiHandlerPrefab = Resources.Load<GameObject>("Prefabs/Graphics/ConfettiHandler");
            }

            GameObject retObj = GameObject.Instantiate(confettiHandlerPrefab);

            return retObj;
        }

        public static GameObject snowHandlerPrefab;
        public static GameObject GetSnowHandler()
        {


            if (snowHandlerPrefab == null)
            {
                snowHandlerPrefab = Resources.Load<GameObject>("Prefabs/Graphics/SnowHandler");
            }

            GameObject retObj = GameObject.Instantiate(snowHandlerPrefab);

            return retObj;
        }

        public static GameObject confettiExplosionPrefab;
        public static GameObject GetConfettiExplosion()
        {


            if (confettiExplosionPrefab == null)
            {
                // The asset name spelling is Conffetti_Explosion, and the string must keep that
                // spelling to load it.
                confettiExplosionPrefab = Resources.Load<GameObject>("Prefabs/Graphics/Conffetti_Explosion");
            }


            GameObject retObj = GameObject.Instantiate(confettiExplosionPrefab);

            return retObj;

        }

        public static GameObject catapultExplosionPrefab;
        public static GameObject GetCatapultExplosion()
        {


            if (catapultExplosionPrefab == null)
            {
                // The catapult explosion, time bomb and bomb prefabs all come from Units/Catapult
                // and are cached separately.
                catapultExplosionPrefab = Resources.Load<GameObject>("Units/Catapult/Explosion");
            }


            GameObject retObj = GameObject.Instantiate(catapultExplosionPrefab);

            return retObj;

        }

        public static GameObject timeBombPrefab;
        public static GameObject GetTimeBomb()
        {


            if (timeBombPrefab == null)
            {
                timeBombPrefab = Resources.Load<GameObject>("Units/Catapult/TimeBomb");
            }

            GameObject retObj = GameObject.Instantiate(timeBombPrefab);

            return retObj;

        }

        public static GameObject textBubblePrefab;
        public static GameObject GetTextBubble()
        {


            if (textBubblePrefab == null)
            {
                // The text bubble and hover bubble prefabs sit directly under Prefabs. Each call
                // gives a new bubble for the caller to place and fill.
                textBubblePrefab = Resources.Load<GameObject>("Prefabs/TextBubbleForEvents");
            }

            GameObject retObj = GameObject.Instantiate(textBubblePrefab);

            return retObj;

        }

        public static GameObject hoverExplenationBubblePrefab;
        public static GameObject GetTextHoverExplenation()
        {


            if (hoverExplenationBubblePrefab == null)
            {
                hoverExplenationBubblePrefab = Resources.Load<GameObject>("Prefabs/hoverExplenationBubble");
            }

            GameObject retObj = GameObject.Instantiate(hoverExplenationBubblePrefab);

            return retObj;

        }

        public static GameObject carrotPersonPrefab;
        public static GameObject GetCarrotPerson()
        {


            if (carrotPersonPrefab == null)
            {
                // The carrot person is loaded from the CarrotMan file. It is cached apart from the
                // carrot corpse and the level-indexed carrot sprites.
                carrotPersonPrefab = Resources.Load<GameObject>("Units/CarrotPerson/CarrotMan");
            }

            GameObject retObj = GameObject.Instantiate(carrotPersonPrefab);

            return retObj;

        }

        public static GameObject carrotMissilePrefab;
        public static GameObject GetCarrotMissile()
        {


            if (carrotMissilePrefab == null)
            {
                // The carrot missile is read from the witch folder, beside the SoldierToCarrot
                // asset used by GetSoldierToCarrotWitchPrefab.
                carrotMissilePrefab = Resources.Load<GameObject>("Units/Enemies/Witch/CarrotMissile");
            }

            GameObject retObj = GameObject.Instantiate(carrotMissilePrefab);

            return retObj;

        }

        public static GameObject catapultBombPrefab;
        /// <summary>
        /// Despite the Prefab suffix, this returns a clone of the Bomb asset.
        /// </summary>
        public static GameObject GetCatapultBombPrefab()
        {


            if (catapultBombPrefab == null)
            {
                catapultBombPrefab = Resources.Load<GameObject>("Units/Catapult/Bomb");
            }

            GameObject retObj = GameObject.Instantiate(catapultBombPrefab);

            return retObj;

        }

        //NetworkingBomb

        public static GameObject catapultBombVisualizerPrefab;
        /// <summary>
        /// The cache field catapultBombVisualizerPrefab sits directly above. This getter loads
        /// BombNetworkingVisual, a different asset from the Bomb used by GetCatapultBombPrefab, so
        /// callers choose between them by method.
        /// </summary>
        public static GameObject GetCatapultBombVisualizerPrefab()
        {


            if (catapultBombVisualizerPrefab == null)
            {
                catapultBombVisualizerPrefab = Resources.Load<GameObject>("Units/Catapult/BombNetworkingVisual");
            }

            GameObject retObj = GameObject.Instantiate(catapultBombVisualizerPrefab);

            return retObj;

        }

        public static GameObject builderBlockPrefab;
        public static GameObject GetBuilderBlock()
        {


            if (builderBlockPrefab == null)
            {
                // BuildingBlock and Block are separate assets in the Builder folder with separate
                // caches.
                builderBlockPrefab = Resources.Load<GameObject>("Units/Builder/BuildingBlock");
            }

            GameObject retObj = GameObject.Instantiate(builderBlockPrefab);

            return retObj;

        }

        public static GameObject blockPrefab;
        public static GameObject GetBlock()
        {


            if (blockPrefab == null)
            {
                blockPrefab = Resources.Load<GameObject>("Units/Builder/Block");
            }

            GameObject retObj = GameObject.Instantiate(blockPrefab);

            return retObj;

        }

        public static GameObject summersaultPigmiPrefab;
        /// <summary>
        /// Despite its name, this returns a clone of the NomNomPigmi asset from the FoodPit folder.
        /// </summary>
        public static GameObject GetSummersaultPigmiPrefab()
        {
            if (summersaultPigmiPrefab == null)
            {
                summersaultPigmiPrefab = Resources.Load<GameObject>("Structures/FoodPit/NomNomPigmi");
            }

            GameObject retObj = GameObject.Instantiate(summersaultPigmiPrefab);

            return retObj;
        }

        public static GameObject deadPigmiPrefab;
        public static GameObject GetDeadPigmi()
        {


            if (deadPigmiPrefab == null)
            {
                // The dead pigmi also comes from the FoodPit folder, as does the networking food
                // pit further down.
                deadPigmiPrefab = Resources.Load<GameObject>("Structures/FoodPit/DeadPigmi");
            }

            GameObject retObj = GameObject.Instantiate(deadPigmiPrefab);

            return retObj;

        }

        public static GameObject miniMapIconPrefab;
        public static GameObject GetMiniMapIcon()
        {


            if (miniMapIconPrefab == null)
            {
                // The mini map icon prefab is cached apart from the miniMapSprites array further
                // down. Loading one does not load the other.
                miniMapIconPrefab = Resources.Load<GameObject>("Units/UnitStuff/MiniMapStuff/MiniMapPreview");
            }

            GameObject retObj = GameObject.Instantiate(miniMapIconPrefab);

            return retObj;

        }

        public static GameObject flashPrefab;
        public static GameObject GetFlash()
        {
            Debug.Log("Flash");


            // The flash prefab is read from the gameplay GUI folder and cloned on each call.
            if (flashPrefab == null)
            {
                flashPrefab = Resources.Load<GameObject>("Prefabs/GUI/GameplayGUI/flash");
            }

            GameObject retObj = GameObject.Instantiate(flashPrefab);

            return retObj;

        }

        public static GameObject furnaceHandPrefab;
        public static GameObject GetFurnaceHandPrefab()
        {


            if (furnaceHandPrefab == null)
            {
                // The furnace hand prefab is read from the Furnace structures folder.
                furnaceHandPrefab = Resources.Load<GameObject>("Structures/Furnace/FurnaceHand");
            }

            GameObject retObj = GameObject.Instantiate(furnaceHandPrefab);

            return retObj;
        }

        public static GameObject fanParticlesPrefab;
        public static GameObject GetFanParticles()
        {
            if (fanParticlesPrefab == null)
            {
                // This particle prefab has no link in code to the fan sprite arrays further down;
                // each has its own field and load.
                fanParticlesPrefab = Resources.Load<GameObject>("Structures/Fan/FanParticles");
            }

            GameObject retObj = GameObject.Instantiate(fanParticlesPrefab);

            return retObj;
        }

        public static GameObject splitterParticlesPrefab;
        public static GameObject GetSplitterParticles()
        {
            if (splitterParticlesPrefab == null)
            {
                // Despite the Particles name, the file loaded is SplitterParticle, singular.
                splitterParticlesPrefab = Resources.Load<GameObject>("Structures/LaserStuff/SplitterParticle");
            }

            GameObject retObj = GameObject.Instantiate(splitterParticlesPrefab);

            return retObj;
        }

        public static GameObject charchterHealthBarPrefab;
        public static GameObject GetCharchterHealthBar()
        {


            if (charchterHealthBarPrefab == null)
            {
                // Three health-bar prefabs, for characters, buildings and bosses, come from one
                // folder. The field and path spellings must stay as they are.
                charchterHealthBarPrefab = Resources.Load<GameObject>("Units/UnitStuff/HealthStuff/CharchterHealth");
            }

            GameObject retObj = GameObject.Instantiate(charchterHealthBarPrefab);

            return retObj;
        }

        public static GameObject buildingHealthBarPrefab;
        public static GameObject GetBuildingHealthBar()
        {


            if (buildingHealthBarPrefab == null)
            {
                buildingHealthBarPrefab = Resources.Load<GameObject>("Units/UnitStuff/HealthStuff/BuildingHealth");
            }

            GameObject retObj = GameObject.Instantiate(buildingHealthBarPrefab);

            return retObj;
        }

        public static GameObject bossHealthBarPrefab;
        public static GameObject GetBossHealthBar()
        {


            if (bossHealthBarPrefab == null)
            {
                // The boss bar's file name begins with a lowercase letter, unlike its two
                // siblings, and the path must keep that spelling.
                bossHealthBarPrefab = Resources.Load<GameObject>("Units/UnitStuff/HealthStuff/bossHealth");
            }

            GameObject retObj = GameObject.Instantiate(bossHealthBarPrefab);

            return retObj;
        }

        public static GameObject bunnyMapSwarmerPrefab;
        public static GameObject GetBunnyMapSwarmer()
        {


            if (bunnyMapSwarmerPrefab == null)
            {
                // The swarmer is read from Prefabs/MapPrefabs and cloned on each call.
                bunnyMapSwarmerPrefab = Resources.Load<GameObject>("Prefabs/MapPrefabs/BunnySwarmer");
            }

            GameObject retObj = GameObject.Instantiate(bunnyMapSwarmerPrefab);

            return retObj;
        }

        public static GameObject bunnySpawnAnimationPrefab;
        public static GameObject GetBunnySpawnAnimation()
        {


            if (bunnySpawnAnimationPrefab == null)
            {
                // The spawn animation prefab is cloned each time, so overlapping spawns each get
                // their own animation object.
                bunnySpawnAnimationPrefab = Resources.Load<GameObject>("Creatures/Animations/BunnySpawnAnimation");
            }

            GameObject retObj = GameObject.Instantiate(bunnySpawnAnimationPrefab);

            return retObj;
        }

        /// <summary>
        /// Holds every GameObject found in the BunnyDeathAnim folder. Once this array is assigned,
        /// the folder is not scanned again, even if it held nothing.
        /// </summary>
        public static GameObject[] bunnyBackgroundDeathAnimationPrefabs;
        public static GameObject GetRandomBackgroundDeathAnimation()
        {
            if (bunnyBackgroundDeathAnimationPrefabs == null)
            {
                // LoadAll takes a folder and returns all assets of the requested type inside it,
                // in an order this code does not control.
                bunnyBackgroundDeathAnimationPrefabs = Resources.LoadAll<GameObject>("Prefabs/Multiplayer/Animations/BunnyDeathAnim");
            }

            // Random.Range with ints excludes its upper bound, so with Length 3 the index is 0, 1
            // or 2 and every variant can be picked. The folder must hold at least one prefab; with
            // none, index 0 falls outside the empty array.
            GameObject retObj = GameObject.Instantiate(bunnyBackgroundDeathAnimationPrefabs[Random.Range(0, bunnyBackgroundDeathAnimationPrefabs.Length)]);

            return retObj;
        }


        public static GameObject bunnyRageVisualMultiplayerPrefab;
        public static GameObject GetBunnyRageVisualMultiplayerPrefab()
        {


            if (bunnyRageVisualMultiplayerPrefab == null)
            {
                // The rage visual is a single prefab, unlike the random death animations loaded
                // from the neighbouring folder.
                bunnyRageVisualMultiplayerPrefab = Resources.Load<GameObject>("Prefabs/Multiplayer/Animations/RageOnReleaseAnim");
            }

            GameObject retObj = GameObject.Instantiate(bunnyRageVisualMultiplayerPrefab);

            return retObj;
        }

        public static GameObject backgroundPlayerVisualPrefab;
        public static GameObject GetBackgroundPlayerVisual()
        {


            if (backgroundPlayerVisualPrefab == null)
            {
                // The background player visual and the line renderer prefab are read from
                // Prefabs/Multiplayer. Each call clones another one.
                backgroundPlayerVisualPrefab = Resources.Load<GameObject>("Prefabs/Multiplayer/BGVisual");
            }

            GameObject retObj = GameObject.Instantiate(backgroundPlayerVisualPrefab);

            return retObj;
        }

        public static GameObject lineViewerPrefab;
        public static GameObject GetLineViewer()
        {


            if (lineViewerPrefab == null)
            {
                lineViewerPrefab = Resources.Load<GameObject>("Prefabs/Multiplayer/LineRend");
            }

            GameObject retObj = GameObject.Instantiate(lineViewerPrefab);

            return retObj;
        }

        public static GameObject electricWirePrefab;
        public static GameObject GetElectricWire()
        {


            if (electricWirePrefab == null)
            {
                // The electric wire and ShrinkAndDestroy prefabs share the Portal/GeneralStuff
                // folder but are cached separately.
                electricWirePrefab = Resources.Load<GameObject>("Structures/Portal/GeneralStuff/ElectricWire");
            }

            GameObject retObj = GameObject.Instantiate(electricWirePrefab);

            return retObj;
        }

        public static GameObject shrinkAndDestroyPrefab;
        public static GameObject GetShrinkAndDestroyPrefab()
        {


            if (shrinkAndDestroyPrefab == null)
            {
                shrinkAndDestroyPrefab = Resources.Load<GameObject>("Structures/Portal/GeneralStuff/ShrinkAndDestroy");
            }

            GameObject retObj = GameObject.Instantiate(shrinkAndDestroyPrefab);

            return retObj;
        }

        public static GameObject springLineViewerPrefab;
        /// <summary>
        /// Used by VisualizeSpring below, which positions the clone and sets it up. A caller that
        /// uses this getter alone gets an unpositioned viewer.
        /// </summary>
        public static GameObject GetSpringLineViewerViewer()
        {


            if (springLineViewerPrefab == null)
            {
                springLineViewerPrefab = Resources.Load<GameObject>("Structures/Spring/SpringPreGameVisual");
            }

            GameObject retObj = GameObject.Instantiate(springLineViewerPrefab);

            return retObj;
        }

        /// <summary>
        /// Makes a new viewer on every call, so calling it twice for the same spring leaves two
        /// viewers. Removing the old one is left to the caller.
        /// </summary>
        public static void VisualizeSpring(ManualSpring spring, Color visualizerCol)
        {
            GameObject retObj = GetSpringLineViewerViewer();
            // The viewer is moved onto the spring's world position before the line is drawn.
            retObj.transform.position = spring.transform.position;
            // The viewer prefab must carry a SpringVisualiser component. Without one, GetComponent
            // returns null and this call throws.
            retObj.GetComponent<SpringVisualiser>().UpdateLine(spring, visualizerCol);
        }

        public static GameObject arrowButtonIndicatorPrefab;
        public static GameObject GetArrowButtonIndicator()
        {


            if (arrowButtonIndicatorPrefab == null)
            {
                // The arrow indicator is read from the tutorial indicators folder and cloned per
                // call.
                arrowButtonIndicatorPrefab = Resources.Load<GameObject>("Structures/TutorialStuff/Indicators/Arrows");
            }

            GameObject retObj = GameObject.Instantiate(arrowButtonIndicatorPrefab);

            return retObj;

        }

        public static GameObject levelDescriptionPrefab;
        public static GameObject GetLevelDescriptionPrefab()
        {


            if (levelDescriptionPrefab == null)
            {
                // The level description panel is a GUI prefab. Each call adds another copy at the
                // scene root.
                levelDescriptionPrefab = Resources.Load<GameObject>("Prefabs/GUI/UI/LevelDescription");
            }

            GameObject retObj = GameObject.Instantiate(levelDescriptionPrefab);

            return retObj;

        }

        public static GameObject wireVisualPrefab;
        public static GameObject GetWireVisual()
        {


            if (wireVisualPrefab == null)
            {
                // WireVisual is a different asset from the ElectricWire prefab above and comes
                // from the ElectricStuff folder.
                wireVisualPrefab = Resources.Load<GameObject>("Structures/ElectricStuff/OtherElectrical/Wires/WireVisual");
            }

            GameObject retObj = GameObject.Instantiate(wireVisualPrefab);

            return retObj;

        }

        public static GameObject queenSmellVisualPrefab;
        public static GameObject GetQueenSmellVisual()
        {


            if (queenSmellVisualPrefab == null)
            {
                // The smell visual shares the EscortPerson folder with the queen corpse and the
                // queen sign.
                queenSmellVisualPrefab = Resources.Load<GameObject>("Units/EscortPerson/QueenSmellVisual");
            }

            GameObject retObj = GameObject.Instantiate(queenSmellVisualPrefab);

            return retObj;

        }

        public static GameObject pregameScreenBlockoutPrefab;
        public static GameObject GetPregameScreenBlockout()
        {


            if (pregameScreenBlockoutPrefab == null)
            {
                // The blockout prefab is read from the pregame screen GUI folder.
                pregameScreenBlockoutPrefab = Resources.Load<GameObject>("Prefabs/GUI/PregameScreen/PreGameScreenBlockout");
            }

            GameObject retObj = GameObject.Instantiate(pregameScreenBlockoutPrefab);

            return retObj;

        }

        /// <summary>
        /// The giant and its networking variant are two prefabs with two caches. Callers pick one
        /// by calling the matching method.
        /// </summary>
        public static GameObject giantPrefab;
        public static GameObject GetGiant()
        {


            if (giantPrefab == null)
            {
                giantPrefab = Resources.Load<GameObject>("Units/Giant/GiantPrefab");
            }

            GameObject retObj = GameObject.Instantiate(giantPrefab);

            return retObj;

        }

        public static GameObject giantNetworkingPrefab;
        public static GameObject GetNetworkingGiant()
        {


            if (giantNetworkingPrefab == null)
            {
                giantNetworkingPrefab = Resources.Load<GameObject>("Units/Giant/NetworkingGiant");
            }

            GameObject retObj = GameObject.Instantiate(giantNetworkingPrefab);

            return retObj;

        }

        public static GameObject foodPitNetworkingPrefab;
        public static GameObject GetFoodPitNetworking()
        {


            if (foodPitNetworkingPrefab == null)
            {
                // The networking food pit and the networking ship pit come from different folders
                // but follow the same load-once, clone-per-call pattern.
                foodPitNetworkingPrefab = Resources.Load<GameObject>("Structures/FoodPit/NetworkingFoodPit");
            }

            GameObject retObj = GameObject.Instantiate(foodPitNetworkingPrefab);

            return retObj;

        }

        public static GameObject shipPitNetworkingPrefab;
        public static GameObject GetShipPitNetworking()
        {


            if (shipPitNetworkingPrefab == null)
            {
                shipPitNetworkingPrefab = Resources.Load<GameObject>("Units/Ship/NetworkingShipPit");
            }

            GameObject retObj = GameObject.Instantiate(shipPitNetworkingPrefab);

            return retObj;

        }

        public static GameObject fountainVisualsPrefab;
        public static GameObject GetFountainVisualsPrefab()
        {


            if (fountainVisualsPrefab == null)
            {
                // The fountain visuals and the ForthWorld variant are both read from the Giant
                // folder.
                fountainVisualsPrefab = Resources.Load<GameObject>("Units/Giant/FountainVisualsPrefab");
            }

            GameObject retObj = GameObject.Instantiate(fountainVisualsPrefab);

            return retObj;

        }

        public static GameObject fountainForthWorldVisualsPrefab;
        public static GameObject GetFountainForthWorldVisualsPrefab()
        {


            if (fountainForthWorldVisualsPrefab == null)
            {
                fountainForthWorldVisualsPrefab = Resources.Load<GameObject>("Units/Giant/FountainForthWorldVisualsPrefab");
            }

            GameObject retObj = GameObject.Instantiate(fountainForthWorldVisualsPrefab);

            return retObj;

        }

        /// <summary>
        /// Like the death animations, this caches the whole Sweets folder as an array, and a later
        /// call never refreshes it.
        /// </summary>
        public static GameObject[] giantSweetsPrefabs;
        public static GameObject GetRandomGiantSweet()
        {
            if (giantSweetsPrefabs == null)
            {
                giantSweetsPrefabs = Resources.LoadAll<GameObject>("Units/Giant/Sweets/");
            }

            // The index comes from Random.Range(0, Length), whose upper bound is excluded. With
            // four sweets, for example, each call picks one of indices 0 to 3 and clones it.
            GameObject retObj = GameObject.Instantiate(giantSweetsPrefabs[Random.Range(0, giantSweetsPrefabs.Length)]);

            return retObj;
        }

        public static GameObject bgFireFliePrefab;
        public static GameObject GetBgFireFliePrefab()
        {


            if (bgFireFliePrefab == null)
            {
                // The firefly prefab comes from the ThirdWorld background creature folder, several
                // levels deep.
                bgFireFliePrefab = Resources.Load<GameObject>("LevelCreation/Background/BGItems/ThirdWorld/Creatures/Firefly");
            }

            GameObject retObj = GameObject.Instantiate(bgFireFliePrefab);

            return retObj;

        }

        public static GameObject settingsMenuPrefab;
        public static GameObject GetSettingsMenu()
        {

            if (settingsMenuPrefab == null)
            {
                // Every call clones a new settings menu, so a caller that opens it repeatedly must
                // manage the copies it creates.
                settingsMenuPrefab = Resources.Load<GameObject>("GameWide/Menu/SettingsMenu");
            }



            GameObject retObj = GameObject.Instantiate(settingsMenuPrefab);

            return retObj;
        }

        public static GameObject doublerRainVisualPrefab;
        public static GameObject GetDoublerRainVisual()
        {
            if (doublerRainVisualPrefab == null)
            {
                // The doubler rain cue is read from the BunnySpawners folder.
                doublerRainVisualPrefab = Resources.Load<GameObject>("Structures/BunnySpawners/DoublerRainVisualCue");
            }



            GameObject retObj = GameObject.Instantiate(doublerRainVisualPrefab);

            return retObj;
        }

        public static GameObject laserFarmerSmokeParticlePrefab;
        public static GameObject GetLaserFarmerSmokeParticle()
        {
            if (laserFarmerSmokeParticlePrefab == null)
            {
                // Despite the smoke name, the file loaded is called ParticleSystem and lives in
                // Structures/Farm.
                laserFarmerSmokeParticlePrefab = Resources.Load<GameObject>("Structures/Farm/ParticleSystem");
            }


            GameObject retObj = GameObject.Instantiate(laserFarmerSmokeParticlePrefab);

            return retObj;
        }

        public static GameObject switchDomePrefab;
        public static GameObject GetSwitchDome()
        {
            if (switchDomePrefab == null)
            {
                // The switch dome prefab is cloned once per call from its one cached asset.
                switchDomePrefab = Resources.Load<GameObject>("Structures/Switch/SwitchDome");
            }

            GameObject retObj = GameObject.Instantiate(switchDomePrefab);

            return retObj;
        }

        public static GameObject dialogueCanvasPrefab;
        public static GameObject GetDialogueCanvas()
        {


            if (dialogueCanvasPrefab == null)
            {
                // The dialogue canvas and the cinematic music manager share the Cinematics folder
                // and have separate caches.
                dialogueCanvasPrefab = Resources.Load<GameObject>("Prefabs/GUI/Cinematics/DialogueCanvas");
            }

            GameObject retObj = GameObject.Instantiate(dialogueCanvasPrefab);

            return retObj;

        }

        public static GameObject cinematicMusicManagerPrefab;
        public static GameObject GetCinematicMusicManager()
        {


            if (cinematicMusicManagerPrefab == null)
            {
                cinematicMusicManagerPrefab = Resources.Load<GameObject>("Prefabs/GUI/Cinematics/CinematicMusicManager");
            }

            GameObject retObj = GameObject.Instantiate(cinematicMusicManagerPrefab);

            return retObj;

        }

        /// <summary>
        /// Ten skirmish-mode getters follow, each with its own cache. The purchasable buildings
        /// come from one folder, while the town hall, boss and day cycle come from others.
        /// </summary>
        public static GameObject skirmishBuildingHuePrefab;
        public static GameObject GetSkirmishBuildingHue()
        {
            if (skirmishBuildingHuePrefab == null)
            {
                skirmishBuildingHuePrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/BuildingHue");
            }

            GameObject retObj = GameObject.Instantiate(skirmishBuildingHuePrefab);

            return retObj;
        }

        public static GameObject skirmishMineCoinPrefab;
        public static GameObject GetSkirmishMineCoin()
        {
            if (skirmishMineCoinPrefab == null)
            {
                skirmishMineCoinPrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/Farm/MineCoin");
            }

            GameObject retObj = GameObject.Instantiate(skirmishMineCoinPrefab);

            return retObj;
        }

        public static GameObject skirmishSoldierHousePrefab;
        public static GameObject GetSkirmishSoldierHouse()
        {
            if (skirmishSoldierHousePrefab == null)
            {
                skirmishSoldierHousePrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/PurchaseableBuildings/SoldierHouse");
            }

            GameObject retObj = GameObject.Instantiate(skirmishSoldierHousePrefab);

            return retObj;
        }

        public static GameObject skirmishArcherHousePrefab;
        public static GameObject GetSkirmishArcherHouse()
        {
            if (skirmishArcherHousePrefab == null)
            {
                skirmishArcherHousePrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/PurchaseableBuildings/ArcherHouse");
            }

            GameObject retObj = GameObject.Instantiate(skirmishArcherHousePrefab);

            return retObj;
        }


        public static GameObject skirmishGoldDepotPrefab;
        public static GameObject GetSkirmishGoldDepot()
        {
            if (skirmishGoldDepotPrefab == null)
            {
                skirmishGoldDepotPrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/PurchaseableBuildings/GoldDepot");
            }

            GameObject retObj = GameObject.Instantiate(skirmishGoldDepotPrefab);

            return retObj;
        }

        public static GameObject skirmishHayPilePrefab;
        public static GameObject GetSkirmishHayPile()
        {
            if (skirmishHayPilePrefab == null)
            {
                skirmishHayPilePrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/PurchaseableBuildings/HayPile");
            }

            GameObject retObj = GameObject.Instantiate(skirmishHayPilePrefab);

            return retObj;
        }

        public static GameObject skirmishSpringPrefab;
        public static GameObject GetSkirmishSpring()
        {
            if (skirmishSpringPrefab == null)
            {
                // Loads the SkirmishCatapult asset from PurchaseableBuildings; the path decides
                // which asset is used, not the field or method name.
                skirmishSpringPrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/PurchaseableBuildings/SkirmishCatapult");
            }

            GameObject retObj = GameObject.Instantiate(skirmishSpringPrefab);

            return retObj;
        }


        public static GameObject skirmishArcheryTowerPrefab;
        public static GameObject GetSkirmishArcheryTower()
        {
            if (skirmishArcheryTowerPrefab == null)
            {
                skirmishArcheryTowerPrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/PurchaseableBuildings/ArcheryTower");
            }

            GameObject retObj = GameObject.Instantiate(skirmishArcheryTowerPrefab);

            return retObj;
        }

        public static GameObject skirmishWindmillBasePrefab;
        public static GameObject GetSkirmishWindmillBase()
        {
            if (skirmishWindmillBasePrefab == null)
            {
                // Despite the Base name, the file loaded is WindmillTownHall, one level above
                // PurchaseableBuildings.
                skirmishWindmillBasePrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/TownBuilding/Prefabs/WindmillTownHall");
            }

            GameObject retObj = GameObject.Instantiate(skirmishWindmillBasePrefab);

            return retObj;
        }

        public static GameObject skirmishBigBossQueenPrefab;
        public static GameObject GetSkirmishBigBossQueen()
        {
            if (skirmishBigBossQueenPrefab == null)
            {
                skirmishBigBossQueenPrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/EnemyUnits/QueenBossBunny");
            }

            GameObject retObj = GameObject.Instantiate(skirmishBigBossQueenPrefab);

            return retObj;
        }

        public static GameObject skirmishSunMoonPrefab;
        public static GameObject GetSkirmishSunMoon()
        {
            if (skirmishSunMoonPrefab == null)
            {
                // The sun-and-moon cycle prefab is cloned here. The separate sun and moon sprites
                // further down are loaded by their own getters.
                skirmishSunMoonPrefab = Resources.Load<GameObject>("LevelCreation/SkirmishMode/Level/DayNightSunMoonCycle");
            }

            GameObject retObj = GameObject.Instantiate(skirmishSunMoonPrefab);

            return retObj;
        }

        /// <summary>
        /// Medal prefabs, which are cloned, are kept apart from the medal Sprite getters below,
        /// which return shared assets; the two families load different files.
        /// </summary>
        public static GameObject arrowMedalPrefab;
        public static GameObject GetArrowMedal()
        {


            if (arrowMedalPrefab == null)
            {
                arrowMedalPrefab = Resources.Load<GameObject>("Units/UnitStuff/Medals/ArcherMedal");
            }

            GameObject retObj = GameObject.Instantiate(arrowMedalPrefab);

            return retObj;

        }

        public static GameObject carrotMedalPrefab;
        public static GameObject GetCarrotMedal()
        {


            if (carrotMedalPrefab == null)
            {
                carrotMedalPrefab = Resources.Load<GameObject>("Units/UnitStuff/Medals/CarrotMedal");
            }

            GameObject retObj = GameObject.Instantiate(carrotMedalPrefab);

            return retObj;

        }

        public static GameObject farmMedalPrefab;
        public static GameObject GetFarmMedal()
        {


            if (farmMedalPrefab == null)
            {
                farmMedalPrefab = Resources.Load<GameObject>("Units/UnitStuff/Medals/FarmMedal");
            }

            GameObject retObj = GameObject.Instantiate(farmMedalPrefab);

            return retObj;

        }

        public static GameObject timeMedalfarmMedalPrefab;
        public static GameObject GetTimeMedal()
        {


            if (timeMedalfarmMedalPrefab == null)
            {
                // The time and warriors medal fields keep their names as declared. Each getter
                // reads its own file in the Medals folder.
                timeMedalfarmMedalPrefab = Resources.Load<GameObject>("Units/UnitStuff/Medals/TimeMedal");
            }

            GameObject retObj = GameObject.Instantiate(timeMedalfarmMedalPrefab);

            return retObj;

        }

        public static GameObject warriorsMedalfarmMedalPrefab;
        public static GameObject GetWarriorsMedal()
        {


            if (warriorsMedalfarmMedalPrefab == null)
            {
                warriorsMedalfarmMedalPrefab = Resources.Load<GameObject>("Units/UnitStuff/Medals/WarriorMedal");
            }

            GameObject retObj = GameObject.Instantiate(warriorsMedalfarmMedalPrefab);

            return retObj;

        }

        public static GameObject genericMedalPrefab;
        public static GameObject GetGenericMedalPrefab()
        {


            if (genericMedalPrefab == null)
            {
                // The generic medal is read from the GenericShineMedal subfolder under the
                // GlancingMedal file name.
                genericMedalPrefab = Resources.Load<GameObject>("Units/UnitStuff/Medals/GenericShineMedal/GlancingMedal");
            }

            GameObject retObj = GameObject.Instantiate(genericMedalPrefab);

            return retObj;

        }


        /// <summary>
        /// From here on, Sprite getters return the cached asset itself rather than a clone. Every
        /// caller receives the same object, so changing it, for example its texture's pixels, is
        /// seen everywhere it is used.
        /// </summary>
        public static Sprite arrowMedalSprite;
        public static Sprite GetArrowMedalSprite()
        {


            if (arrowMedalSprite == null)
            {
                // A missing file leaves the field null, and this getter then returns null instead
                // of throwing. Callers must be ready to receive null.
                arrowMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/archers_medal1");
            }

            return arrowMedalSprite;
        }

        public static Sprite carrotMedalSprite;
        public static Sprite GetCarrotMedalSprite()
        {


            if (carrotMedalSprite == null)
            {
                carrotMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/carrot_medal1");
            }

            return carrotMedalSprite;
        }

        public static Sprite farmMedalSprite;
        public static Sprite GetFarmMedalSprite()
        {


            if (farmMedalSprite == null)
            {
                farmMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/farm_medal1");
            }

            return farmMedalSprite;
        }

        public static Sprite timeMedalfarmMedalSprite;
        public static Sprite GetTimeMedalSprite()
        {


            if (timeMedalfarmMedalSprite == null)
            {
                timeMedalfarmMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/time_medal1");
            }

            return timeMedalfarmMedalSprite;
        }

        public static Sprite warriorsMedalfarmMedalSprite;
        public static Sprite GetWarriorsMedalSprite()
        {


            if (warriorsMedalfarmMedalSprite == null)
            {
                warriorsMedalfarmMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/warriors_medal1");
            }

            return warriorsMedalfarmMedalSprite;
        }

        public static Sprite princessMedalSprite;
        public static Sprite GetPrincessMedalSprite()
        {


            if (princessMedalSprite == null)
            {
                // The princess and windmill medal sprites are in the same Medals folder, and their
                // file names carry no medal suffix.
                princessMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/princess");
            }

            return princessMedalSprite;
        }

        public static Sprite windmillMedalSprite;
        public static Sprite GetWindmillMedalSprite()
        {


            if (windmillMedalSprite == null)
            {
                windmillMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/windmill");
            }

            return windmillMedalSprite;
        }

        //CannonMedal

        public static Sprite cannonMedalSprite;
        /// <summary>
        /// The cache field cannonMedalSprite sits just above this getter, separated by a comment.
        /// The getter returns the shared cannon sprite.
        /// </summary>
        public static Sprite GetCannonMedalSprite()
        {


            if (cannonMedalSprite == null)
            {
                cannonMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/cannon");
            }

            return cannonMedalSprite;
        }

        public static Sprite miniMedalSprite;
        public static Sprite GetMiniMedalSprite()
        {


            if (miniMedalSprite == null)
            {

                // Reads the time medal file in the MiniMedals folder. The space in the file name
                // must be kept.
                miniMedalSprite = Resources.Load<Sprite>("Sprites/NewSprites/UI/MiniMedals/time medal");
            }

            return miniMedalSprite;
        }

        public static Sprite miniDimondSprite;
        public static Sprite GetMiniDimondSprite()
        {


            if (miniDimondSprite == null)
            {
                // Reads the file named 3 Medal smol from the EndScreen Medals folder.
                miniDimondSprite = Resources.Load<Sprite>("Sprites/TalesSprites/EndScreen/Medals/3 Medal smol");
            }

            return miniDimondSprite;
        }


        //GetMoonSmallSprite,GetMoonMediumSprite,GetMoonLargeSprite,GetSunSmallSprite,GetSunLargeSprite


        public static Sprite moonSmallSprite;
        /// <summary>
        /// The field moonSmallSprite sits above the comment. The S, M and L suffixes in the file
        /// names pick the small, medium and large moons, and the sun has only S and L.
        /// </summary>
        public static Sprite GetMoonSmallSprite()
        {


            if (moonSmallSprite == null)
            {
                moonSmallSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/MoonS");
            }

            return moonSmallSprite;
        }

        public static Sprite moonMediumSprite;
        public static Sprite GetMoonMediumSprite()
        {


            if (moonMediumSprite == null)
            {
                moonMediumSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/MoonM");
            }

            return moonMediumSprite;
        }

        public static Sprite moonLargeSprite;
        public static Sprite GetMoonLargeSprite()
        {


            if (moonLargeSprite == null)
            {
                moonLargeSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/MoonL");
            }

            return moonLargeSprite;
        }

        public static Sprite sunSmallSprite;
        public static Sprite GetSunSmallSprite()
        {


            if (sunSmallSprite == null)
            {
                sunSmallSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/SunS");
            }

            return sunSmallSprite;
        }

        public static Sprite sunLargeSprite;
        public static Sprite GetSunLargeSprite()
        {


            if (sunLargeSprite == null)
            {
                sunLargeSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/SunL");
            }

            return sunLargeSprite;
        }

        public static Sprite bloodMoonSprite;
        public static Sprite GetBloodMoonSprite()
        {


            if (bloodMoonSprite == null)
            {
                // The blood moon and the four elf moons come from the ElfMoons subfolder of the
                // Sun & Moon folder, whose name includes an ampersand.
                bloodMoonSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/ElfMoons/BloodMoon");
            }

            return bloodMoonSprite;
        }

        public static Sprite elfMoon1Sprite;
        public static Sprite GetElfMoon1Sprite()
        {


            if (elfMoon1Sprite == null)
            {
                // The four elf moon getters differ only in the trailing digit of the path and in
                // their cache field.
                elfMoon1Sprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/ElfMoons/ElfMoon1");
            }

            return elfMoon1Sprite;
        }

        public static Sprite elfMoon2Sprite;
        public static Sprite GetElfMoon2Sprite()
        {


            if (elfMoon2Sprite == null)
            {
                elfMoon2Sprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/ElfMoons/ElfMoon2");
            }

            return elfMoon2Sprite;
        }

        public static Sprite elfMoon3Sprite;
        public static Sprite GetElfMoon3Sprite()
        {


            if (elfMoon3Sprite == null)
            {
                elfMoon3Sprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/ElfMoons/ElfMoon3");
            }

            return elfMoon3Sprite;
        }

        public static Sprite elfMoon4Sprite;
        public static Sprite GetElfMoon4Sprite()
        {


            if (elfMoon4Sprite == null)
            {
                elfMoon4Sprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/BGStuff/Sun & Moon/ElfMoons/ElfMoon4");
            }

            return elfMoon4Sprite;
        }


        public static Sprite citrinBarBackground;
        public static Sprite GetCitrinBarBackground()
        {


            if (citrinBarBackground == null)
            {
                // Both the folder and the file contain spaces, and the file has a hyphen, which
                // must all match exactly.
                citrinBarBackground = Resources.Load<Sprite>("Sprites/NewSprites/SpecificMechanics/BossFight2/UI/Citrine bar/citrine bar - BG");
            }

            return citrinBarBackground;
        }

        public static GameObject startTimerPrefab;
        public static GameObject GetStartTimer()
        {


            if (startTimerPrefab == null)
            {
                // The pregame timer prefab is read straight from Prefabs and cloned per call.
                startTimerPrefab = Resources.Load<GameObject>("Prefabs/PregameTimer");
            }

            GameObject retObj = GameObject.Instantiate(startTimerPrefab);

            return retObj;

        }

        public static GameObject portalPrefab;
        public static GameObject GetPortal()
        {


            if (portalPrefab == null)
            {
                // The portal and its hue come from NetworkingStructures. The portal materials and
                // sprites further down are separate caches.
                portalPrefab = Resources.Load<GameObject>("Structures/NetworkingStructures/Portal");
            }

            GameObject retObj = GameObject.Instantiate(portalPrefab);

            return retObj;

        }

        public static GameObject portalHuePrefab;
        public static GameObject GetPortalHue()
        {


            if (portalHuePrefab == null)
            {
                portalHuePrefab = Resources.Load<GameObject>("Structures/NetworkingStructures/PortalHue");
            }

            GameObject retObj = GameObject.Instantiate(portalHuePrefab);

            return retObj;

        }

        /// <summary>
        /// The array holds every Material in the PortalItself folder. The getter returns this same
        /// array, so changing an element changes it for all callers.
        /// </summary>
        public static Material[] portalItselfMaterials;
        public static Material[] GetPortalItselfMaterials()
        {
            if (portalItselfMaterials == null)
            {
                portalItselfMaterials = Resources.LoadAll<Material>("Structures/Portal/PortalMaterials/PortalItself");
            }


            return portalItselfMaterials;
        }

        public static Material[] portalTrailMaterials;
        public static Material[] GetPortalTrailMaterials()
        {
            if (portalTrailMaterials == null)
            {
                portalTrailMaterials = Resources.LoadAll<Material>("Structures/Portal/PortalMaterials/ParticleTrails");
            }


            return portalTrailMaterials;
        }

        /// <summary>
        /// Materials are shared assets. Changing a property on the returned material, rather than
        /// on a copy, affects everything that renders with it.
        /// </summary>
        public static Material loopLevelsEffectMaterial;
        public static Material GetLoopLevelsEffectMaterial()
        {
            if (loopLevelsEffectMaterial == null)
            {
                loopLevelsEffectMaterial = Resources.Load<Material>("Material/CameraEffects/LoopEffectMaterial");
            }


            return loopLevelsEffectMaterial;
        }

        /// <summary>
        /// A jagged array of four idle strips, one per IdleSprites folder. Index 0 holds
        /// IdleSprites1, and so on.
        /// </summary>
        public static Sprite[][] crowIdleSpriteStrips;
        public static Sprite[][] GetCrowIdleSpriteStrips()
        {
            if (crowIdleSpriteStrips == null)
            {
                // All four folders are read on the first call, even if the caller needs only one
                // strip.
                crowIdleSpriteStrips = new Sprite[][] {
                    Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Crow/IdleSprites1"),
                    Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Crow/IdleSprites2"),
                    Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Crow/IdleSprites3"),
                    Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Crow/IdleSprites4")
                };
            }

            return crowIdleSpriteStrips;
        }

        public static Sprite[] crowFlyingSpriteStrip;
        public static Sprite[] GetCrowFlyingSpriteStrip()
        {
            if (crowFlyingSpriteStrip == null)
            {
                // A single flying strip, unlike the idle variants, so a flat Sprite array is
                // enough.
                crowFlyingSpriteStrip = Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Crow/BirdFlyingSprites");
            }


            return crowFlyingSpriteStrip;
        }

        public static Sprite[][] batIdleSpriteStrips;
        public static Sprite[][] GetBatIdleSpriteStrips()
        {
            if (batIdleSpriteStrips == null)
            {
                // The bat has one idle strip, so the outer array has length 1 and index 0 is the
                // only valid one. Code that indexes crow and bat strips the same way must allow
                // for this.
                batIdleSpriteStrips = new Sprite[][] {
                    Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Bat/IdleSprites1")
                };
            }

            return batIdleSpriteStrips;
        }

        public static Sprite[] batFlyingSpriteStrip;
        public static Sprite[] GetBatFlyingSpriteStrip()
        {
            if (batFlyingSpriteStrip == null)
            {
                batFlyingSpriteStrip = Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Birds/Bat/BirdFlyingSprites");
            }


            return batFlyingSpriteStrip;
        }

        public static Sprite[] miniMapSprites;
        public static Sprite[] GetMiniMapSprites()
        {
            if (miniMapSprites == null)
            {
                // Loads every Sprite in the MinimapIcons folder as one flat array, in whatever
                // order LoadAll gives.
                miniMapSprites = Resources.LoadAll<Sprite>("Sprites/TalesSprites/Units/Other/Minimap/MinimapIcons/");
            }

            return miniMapSprites;
        }

        public static Sprite emptyMedalSprite;
        public static Sprite GetEmptyMedalSprite()
        {


            if (emptyMedalSprite == null)
            {
                // The empty medal sprite is read from the minimap assets folder, not the EndScreen
                // Medals folder.
                emptyMedalSprite = Resources.Load<Sprite>("Sprites/TalesSprites/minimap assets/EmptyMedal");
            }

            return emptyMedalSprite;
        }

        public static Sprite queenClockSprite;
        public static Sprite GetQueenClockSprite()
        {


            if (queenClockSprite == null)
            {
                // The princess and cow clock pictures are separate cached sprites from the Clocks
                // folder.
                queenClockSprite = Resources.Load<Sprite>("Sprites/TalesSprites/Units/Clocks/princess_clock_pic");
            }

            return queenClockSprite;
        }

        public static Sprite cowClockSprite;
        public static Sprite GetCowClockSprite()
        {


            if (cowClockSprite == null)
            {
                cowClockSprite = Resources.Load<Sprite>("Sprites/TalesSprites/Units/Clocks/cow_clock_pic");
            }

            return cowClockSprite;
        }

        /// <summary>
        /// The four portal pieces map to files as follows: left to portal_1, back to portal_2,
        /// right to portal_3, and center to portal_middle. The mapping lives only in these paths.
        /// </summary>
        public static Sprite portalLeftSprite;
        public static Sprite GetPortalLeftSprite()
        {


            if (portalLeftSprite == null)
            {
                portalLeftSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/Game/Portal/portal_1");
            }

            return portalLeftSprite;
        }

        public static Sprite portalRightSprite;
        public static Sprite GetPortalRightSprite()
        {


            if (portalRightSprite == null)
            {
                portalRightSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/Game/Portal/portal_3");
            }

            return portalRightSprite;
        }

        public static Sprite portalCenterSprite;
        public static Sprite GetPortalCenterSprite()
        {


            if (portalCenterSprite == null)
            {
                portalCenterSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/Game/Portal/portal_middle");
            }

            return portalCenterSprite;
        }

        public static Sprite portalBackSprite;
        public static Sprite GetPortalBackSprite()
        {


            if (portalBackSprite == null)
            {
                portalBackSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/Game/Portal/portal_2");
            }

            return portalBackSprite;
        }


        /// <summary>
        /// The path names one sprite-sheet file rather than a folder. LoadAll then returns the
        /// sprites sliced from that sheet.
        /// </summary>
        public static Sprite[] fanSprites;
        public static Sprite[] GetFanSprite()
        {


            if (fanSprites == null)
            {
                fanSprites = Resources.LoadAll<Sprite>("Sprites/NewSprites/SpecificMechanics/Fan/fan-sheet");
            }

            return fanSprites;
        }

        public static Sprite[] fanParticleSprites;
        /// <summary>
        /// The particle frames come from the fan-particles sheet in the same Fan folder, with a
        /// separate cache from the fan sheet itself.
        /// </summary>
        public static Sprite[] GetFanParticleSprite()
        {


            if (fanParticleSprites == null)
            {
                fanParticleSprites = Resources.LoadAll<Sprite>("Sprites/NewSprites/SpecificMechanics/Fan/fan-particles");
            }

            return fanParticleSprites;
        }

        public static Sprite[] sunRaySprites;
        public static Sprite[] GetSunRaySprites()
        {


            if (sunRaySprites == null)
            {
                // Every Sprite found under the SunRays path is returned as one shared array.
                sunRaySprites = Resources.LoadAll<Sprite>("Sprites/BashSprites/SunRays");
            }

            return sunRaySprites;
        }

        public static Sprite bunnyMapMarkerSprite;
        public static Sprite GetBunnyMapMarkerSprite()
        {


            if (bunnyMapMarkerSprite == null)
            {
                // The bunny marker sprite is read from the BashSprites folder, like the sun rays.
                bunnyMapMarkerSprite = Resources.Load<Sprite>("Sprites/BashSprites/BunnieMarker");
            }

            return bunnyMapMarkerSprite;
        }

        public static Sprite platformBaseSprite;
        public static Sprite GetPlatformBaseSprite()
        {


            if (platformBaseSprite == null)
            {
                // The platform base and the elevator platform base are different files from
                // unrelated folders.
                platformBaseSprite = Resources.Load<Sprite>("Sprites/NewSprites/World/ShamanTemple/Ground/PlatformPiece");
            }

            return platformBaseSprite;
        }

        public static Sprite elevatorPlatformBaseSprite;
        public static Sprite GetElevatorPlatformBaseSprite()
        {


            if (elevatorPlatformBaseSprite == null)
            {
                elevatorPlatformBaseSprite = Resources.Load<Sprite>("Sprites/Background/bundle3/fenceless_bridge");
            }

            return elevatorPlatformBaseSprite;
        }

        /// <summary>
        /// These are loaded as Texture rather than Sprite. The 32x32 in the names is part of the
        /// file names and must be matched, including the space in WallBricks 32x32.
        /// </summary>
        public static Texture archRepeatedBottomSides;
        public static Texture GetArchRepeatedBottomSides()
        {


            if (archRepeatedBottomSides == null)
            {
                archRepeatedBottomSides = Resources.Load<Texture>("Sprites/NewSprites/World/ShamanTemple/Front layer/WallTiles/ArchSide32x32");
            }

            return archRepeatedBottomSides;
        }

        public static Texture archRepeatedTop;
        public static Texture GetArchRepeatedTop()
        {


            if (archRepeatedTop == null)
            {
                archRepeatedTop = Resources.Load<Texture>("Sprites/NewSprites/World/ShamanTemple/Front layer/WallTiles/CeilingBricks32x32");
            }

            return archRepeatedTop;
        }

        public static Texture archRepeatedBrics;
        public static Texture GetArchRepeatedBrics()
        {


            if (archRepeatedBrics == null)
            {
                archRepeatedBrics = Resources.Load<Texture>("Sprites/NewSprites/World/ShamanTemple/Front layer/WallTiles/WallBricks 32x32");
            }

            return archRepeatedBrics;
        }

        /// <summary>
        /// The outer array has one slot per upgrade level, and each slot holds that level's attack
        /// frames.
        /// </summary>
        public static Sprite[][] soldierAttackSprites;
        public static Sprite[] GetSoldierAttackSprites(int lvl)
        {
            if (soldierAttackSprites == null)
            {
                // Fixed at four levels. The clamp below reads the length from here, so adding a
                // level means growing this array and filling the new slot.
                soldierAttackSprites = new Sprite[4][];

                // Slot 0 is read from the lvl1 folder, so levels are zero-based: lvl 2 returns the
                // Soldier lvl3 strip.
                soldierAttackSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl1/Soldierlvl_Attack export");
                soldierAttackSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl2/Soldierlvl_Attack export");
                soldierAttackSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl3/Soldierlvl_Attack export");
                soldierAttackSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl4/Soldierlvl_Attack export");
            }

            // Out-of-range levels are pulled to the nearest valid slot rather than throwing. For
            // example, 7 clamps to 3, -1 clamps to 0, and 2 stays 2.
            lvl = Mathf.Clamp(lvl, 0, soldierAttackSprites.Length - 1);

            return soldierAttackSprites[lvl];
        }

        public static Sprite[][] soldierWalkSprites;
        /// <summary>
        /// Walk frames use the same four-level layout, loading and clamping as the attack frames,
        /// with their own cache.
        /// </summary>
        public static Sprite[] GetSoldierWalkSprites(int lvl)
        {
            if (soldierWalkSprites == null)
            {
                soldierWalkSprites = new Sprite[4][];

                soldierWalkSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl1/Soldierlvl_Walk_Export");
                soldierWalkSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl2/Soldierlvl_Walk_Export");
                soldierWalkSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl3/Soldierlvl_Walk_Export");
                soldierWalkSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl4/Soldierlvl_Walk_Export");
            }

            lvl = Mathf.Clamp(lvl, 0, soldierWalkSprites.Length - 1);

            return soldierWalkSprites[lvl];
        }

        public static Sprite[][] soldierIdleSprites;
        /// <summary>
        /// Idle frames follow the same pattern; all four levels load together on the first call.
        /// </summary>
        public static Sprite[] GetSoldierIdleSprites(int lvl)
        {
            if (soldierIdleSprites == null)
            {
                soldierIdleSprites = new Sprite[4][];

                soldierIdleSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl1/Soldierlvl_Idle_Animation export");
                soldierIdleSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl2/Soldierlvl_Idle_Animation export");
                soldierIdleSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl3/Soldierlvl_Idle_Animation export");
                soldierIdleSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Soldier/UpgradeSprites/Soldier lvl4/Soldierlvl_Idle_Animation export");
            }

            lvl = Mathf.Clamp(lvl, 0, soldierIdleSprites.Length - 1);

            return soldierIdleSprites[lvl];
        }

        public static Sprite[][] archerAttackSprites;
        /// <summary>
        /// Archer strips repeat the soldier layout. Slot n is read from the Archer lvl(n+1) folder,
        /// and out-of-range levels are clamped.
        /// </summary>
        public static Sprite[] GetArcherAttackSprites(int lvl)
        {
            if (archerAttackSprites == null)
            {
                archerAttackSprites = new Sprite[4][];

                archerAttackSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl1/ArcherLvl_Shoot");
                archerAttackSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl2/ArcherLvl_Shoot");
                archerAttackSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl3/ArcherLvl_Shoot");
                archerAttackSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl4/ArcherLvl_Shoot");
            }

            lvl = Mathf.Clamp(lvl, 0, archerAttackSprites.Length - 1);

            return archerAttackSprites[lvl];
        }

        public static Sprite[][] archerWalkSprites;
        public static Sprite[] GetArcherWalkSprites(int lvl)
        {
            if (archerWalkSprites == null)
            {
                archerWalkSprites = new Sprite[4][];

                archerWalkSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl1/ArcherLvl_Walk Animation");
                archerWalkSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl2/ArcherLvl_Walk Animation");
                archerWalkSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl3/ArcherLvl_Walk Animation");
                archerWalkSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl4/ArcherLvl_Walk Animation");
            }

            lvl = Mathf.Clamp(lvl, 0, archerWalkSprites.Length - 1);

            return archerWalkSprites[lvl];
        }

        public static Sprite[][] archerIdleSprites;
        /// <summary>
        /// The archer idle folder name starts with lowercase archerlvl, and the path must keep that
        /// spelling.
        /// </summary>
        public static Sprite[] GetArcherIdleSprites(int lvl)
        {
            if (archerIdleSprites == null)
            {
                archerIdleSprites = new Sprite[4][];

                archerIdleSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl1/archerlvl-Idle Animation");
                archerIdleSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl2/archerlvl-Idle Animation");
                archerIdleSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl3/archerlvl-Idle Animation");
                archerIdleSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Archer/UpgradeSprites/Archer lvl4/archerlvl-Idle Animation");
            }

            lvl = Mathf.Clamp(lvl, 0, archerIdleSprites.Length - 1);

            return archerIdleSprites[lvl];
        }

        public static Sprite[][] carrotDeathSprites;
        /// <summary>
        /// The carrot death strips are indexed and clamped like the other unit strips, so a level
        /// of 10 returns the lvl4 death frames.
        /// </summary>
        public static Sprite[] GetCarrotDeathSprites(int lvl)
        {
            if (carrotDeathSprites == null)
            {
                carrotDeathSprites = new Sprite[4][];

                carrotDeathSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl1/Carrot_Death");
                carrotDeathSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl2/Carrot_Death");
                carrotDeathSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl3/Carrot_Death");
                carrotDeathSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl4/Carrot_Death");
            }

            lvl = Mathf.Clamp(lvl, 0, carrotDeathSprites.Length - 1);

            return carrotDeathSprites[lvl];
        }

        public static Sprite[][] carrotWalkSprites;
        public static Sprite[] GetCarrotWalkSprites(int lvl)
        {
            if (carrotWalkSprites == null)
            {
                carrotWalkSprites = new Sprite[4][];

                carrotWalkSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl1/Carrot_Walking");
                carrotWalkSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl2/Carrot_Walking");
                carrotWalkSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl3/Carrot_Walking");
                carrotWalkSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl4/Carrot_Walking");
            }

            lvl = Mathf.Clamp(lvl, 0, carrotWalkSprites.Length - 1);

            return carrotWalkSprites[lvl];
        }

        public static Sprite[][] carrotIdleSprites;
        /// <summary>
        /// Despite the Idle name, the folders loaded are Carrot_Dance.
        /// </summary>
        public static Sprite[] GetCarrotIdleSprites(int lvl)
        {
            if (carrotIdleSprites == null)
            {
                carrotIdleSprites = new Sprite[4][];

                carrotIdleSprites[0] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl1/Carrot_Dance");
                carrotIdleSprites[1] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl2/Carrot_Dance");
                carrotIdleSprites[2] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl3/Carrot_Dance");
                carrotIdleSprites[3] = Resources.LoadAll<Sprite>("Sprites/NewSprites/Units/Carrot/UpgradeSprites/Carrot lvl4/Carrot_Dance");
            }

            lvl = Mathf.Clamp(lvl, 0, carrotIdleSprites.Length - 1);

            return carrotIdleSprites[lvl];
        }

        /// <summary>
        /// One icon per UpgradeBenefitType value, indexed by the value cast to int. The array is
        /// filled once, so an icon that failed to load stays null.
        /// </summary>
        public static Sprite[] upgradeIconsSprites;
        public static Sprite GetUpgradeIcon(Game.AI.Upgrades.UpgradeBenefitType benefitType)
        {
            if (upgradeIconsSprites == null)
            {
                // The array length equals the number of enum names. This assumes the enum values
                // run 0, 1, 2 and so on without gaps, so each cast below is a valid index.
                upgradeIconsSprites = new Sprite[System.Enum.GetNames(typeof(Game.AI.Upgrades.UpgradeBenefitType)).Length];

                // Only five benefit types get a sprite. Any other enum member keeps a null slot,
                // and GetUpgradeIcon returns null for it.
                upgradeIconsSprites[(int)Game.AI.Upgrades.UpgradeBenefitType.arrowBoost] = Resources.Load<Sprite>("Sprites/NewSprites/Units/General/Upgrade/arrows");
                upgradeIconsSprites[(int)Game.AI.Upgrades.UpgradeBenefitType.attractionBoost] = Resources.Load<Sprite>("Sprites/NewSprites/Units/General/Upgrade/attraction");
                upgradeIconsSprites[(int)Game.AI.Upgrades.UpgradeBenefitType.healthBoost] = Resources.Load<Sprite>("Sprites/NewSprites/Units/General/Upgrade/life");
                upgradeIconsSprites[(int)Game.AI.Upgrades.UpgradeBenefitType.speedBoost] = Resources.Load<Sprite>("Sprites/NewSprites/Units/General/Upgrade/speed");
                upgradeIconsSprites[(int)Game.AI.Upgrades.UpgradeBenefitType.swordBoost] = Resources.Load<Sprite>("Sprites/NewSprites/Units/General/Upgrade/sword");
            }

            // A value outside 0..Length-1, for example an int cast to the enum, goes past the
            // array and throws.
            return upgradeIconsSprites[(int)benefitType];
        }

        public static Sprite queenSmallIconSprite;
        public static Sprite GetQueenSmallSprite()
        {


            if (queenSmallIconSprite == null)
            {
                // The small icons for the queen, bunny population, cow and windmill are cached one
                // per field, and their file names contain spaces.
                queenSmallIconSprite = Resources.Load<Sprite>("Sprites/NewSprites/UI/Multiplayer/InGameUI/princess icon");
            }

            return queenSmallIconSprite;
        }

        public static Sprite bunnyPopulationSmallIconSprite;
        public static Sprite GetBunnyPopulationSprite()
        {


            if (bunnyPopulationSmallIconSprite == null)
            {
                bunnyPopulationSmallIconSprite = Resources.Load<Sprite>("Sprites/NewSprites/UI/Multiplayer/InGameUI/Enemy bunny bar-icon");
            }

            return bunnyPopulationSmallIconSprite;
        }

        public static Sprite cowSmallIconSprite;
        public static Sprite GetCowPopulationSprite()
        {


            if (cowSmallIconSprite == null)
            {
                cowSmallIconSprite = Resources.Load<Sprite>("Sprites/NewSprites/UI/Multiplayer/InGameUI/cow bar icon");
            }

            return cowSmallIconSprite;
        }

        public static Sprite nomnomSmallIconSprite;
        public static Sprite GetNomnomSprite()
        {


            if (nomnomSmallIconSprite == null)
            {
                // The nomnom portrait is read from the NomNom mechanics folder rather than the
                // multiplayer UI folder.
                nomnomSmallIconSprite = Resources.Load<Sprite>("Sprites/NewSprites/SpecificMechanics/NomNom/nomnom portrait1");
            }

            return nomnomSmallIconSprite;
        }

        public static Sprite windmillSmallIconSprite;
        public static Sprite GetWindmillSprite()
        {


            if (windmillSmallIconSprite == null)
            {
                windmillSmallIconSprite = Resources.Load<Sprite>("Sprites/SolvovelSprites/MultiPlayerUI/Ui/InGame/WindMillLogo");
            }

            return windmillSmallIconSprite;
        }

        /// <summary>
        /// Every portrait sprite in the Portraits folder, cached once. GetMultiplayerPortrait picks
        /// from this array by index.
        /// </summary>
        public static Sprite[] multiplayerPortraits;
        public static Sprite[] GetMultiplayerPortraits()
        {
            if (multiplayerPortraits == null)
            {
                multiplayerPortraits = Resources.LoadAll<Sprite>("Sprites/NewSprites/UI/Multiplayer/Portraits/");
            }

            return multiplayerPortraits;
        }

        /// <summary>
        /// Maps a string to a fixed portrait, so the same string always gives the same picture
        /// while the portrait set stays the same.
        /// </summary>
        public static Sprite GetMultiplayerPortrait(string hash)
        {
            int intHash = 0;
            // A null string leaves the sum at 0 and selects the first portrait. An empty string
            // gives 0 as well.
            if (hash != null)
            {
                for (int i = 0; i < hash.Length; i++)
                {
                    // Adds each character's code plus 2. Order does not matter, so "ab" and "ba"
                    // both give (97+2)+(98+2)=199.
                    intHash += hash[i] + 2;
                }
            }

            // The remainder keeps the index inside the array. With 5 portraits, a sum of 199 gives
            // 199 % 5 = 4, the last one. At least one portrait must exist, or the modulo divides
            // by zero.
            Sprite retSprite = GetMultiplayerPortraits()[intHash % GetMultiplayerPortraits().Length];

            return retSprite;
        }



        #endregion
        #endregion
    }
}
