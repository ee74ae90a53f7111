/*
 * Shows which win conditions a multiplayer level offers, as up to three hover badges, each with an
 * icon and explanation text. SetLevel always stores the level name in the static lastLvl. When a
 * manager exists, SetLevel also finds the level's badge list by name prefix and fills the badge
 * slots. Awake registers the manager, builds the shared sprite table once and clones the template
 * badge into the slots. It then replays lastLvl, so a level chosen before the manager woke is
 * still shown, and the table and slots are ready before any badge is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelBadgeManager : MonoBehaviour {
    public enum LevelBadges {
        BunnyPopulationBadge, 
        QueenBadge, 
        WindmillBadge,
        CowBadge, 
        NomnomBadge
    }
    /// <summary>
    /// Pairs a level name prefix with its badges; the first badge fills slot 0, the second slot 1,
    /// and badges past maxBadgesAtOnce are not shown.
    /// </summary>
    public class MultiplayerLevel {
        public string name;
        public LevelBadges[] levelBadges;
        public MultiplayerLevel(string name, params LevelBadges[] levelBadges) {
            this.name = name;
            this.levelBadges = levelBadges;
        }
    }
    /// <summary>
    /// Set by the most recent Awake; Unity's overloaded comparison treats a destroyed manager as
    /// null, so SetLevel then only records the name.
    /// </summary>
    public static LevelBadgeManager instance;
    public static string lastLvl;

    /// <summary>
    /// Every enum value has an entry here and in badgeSprites, so the lookups in
    /// SetBadgesBasedOnMultiplayerLevel find every badge a level lists.
    /// </summary>
    public static Dictionary<LevelBadges, string> badgeExplenations = new Dictionary<LevelBadges, string> {
        {LevelBadges.BunnyPopulationBadge, "You can win by increasing the opponents bunny population being the limit"},
        {LevelBadges.QueenBadge, "You can win by letting the queen reach the party before the enemy does"},
        {LevelBadges.WindmillBadge, "You can win by destroying all the enemies windmills"},
        {LevelBadges.CowBadge, "Help your cow reach the mother plant before the enemy!"},
        {LevelBadges.NomnomBadge, "You can win by feeding your nomnom before the enemy feeds theirs"}
    };

    /// <summary>
    /// Static and filled only by the first Awake, so later managers reuse the sprites already
    /// loaded.
    /// </summary>
    public static Dictionary<LevelBadges, Sprite> badgeSprites;

    public const int maxBadgesAtOnce = 3;

    public MessageOnMouseOver mouseOver;
    [HideInInspector]
    public MessageOnMouseOver[] useableMouseOvers;
    
    /// <summary>
    /// Searched in array order, so the first name that starts the given level name wins.
    /// </summary>
    public static MultiplayerLevel[] multiplayerLevels = new MultiplayerLevel[]{
        new MultiplayerLevel("Best Hilda", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Bromancer", LevelBadges.BunnyPopulationBadge, LevelBadges.CowBadge),
        new MultiplayerLevel("Bunny Tempest", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Coryken", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Five Towers",LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Hard Time", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Lone Hero", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Madside", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Milky Way", LevelBadges.BunnyPopulationBadge, LevelBadges.CowBadge),
        new MultiplayerLevel("One Weakness", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Orange Cannon", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("PunchWood", LevelBadges.BunnyPopulationBadge, LevelBadges.QueenBadge),
        new MultiplayerLevel("Revo", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Sharp Star", LevelBadges.BunnyPopulationBadge),
        new MultiplayerLevel("Skylark", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Stuck", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Tim's Lores", LevelBadges.BunnyPopulationBadge, LevelBadges.QueenBadge),
        new MultiplayerLevel("Trapped", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Walking Lion", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Xana", LevelBadges.BunnyPopulationBadge, LevelBadges.WindmillBadge),
        new MultiplayerLevel("Daltalor", LevelBadges.BunnyPopulationBadge, LevelBadges.CowBadge),

    };

    public static void SetLevel(string lvl) {
        lastLvl = lvl;
        if (LevelBadgeManager.instance != null) {
            MultiplayerLevel multLevel = LevelBadgeManager.instance.GetMultiplayerLevelFromLevelName(lvl);
            instance.SetBadgesBasedOnMultiplayerLevel(multLevel);
        }
    }

    /// <summary>
    /// Matches by prefix, so a level named "Five Towers 2" resolves to the "Five Towers" entry. A
    /// name matching nothing, including the empty string Awake can supply, gets a fresh entry with
    /// only the bunny population badge.
    /// </summary>
    private MultiplayerLevel GetMultiplayerLevelFromLevelName(string levelName) {
        for (int i = 0; i < multiplayerLevels.Length; i++) {
            if (levelName.StartsWith(multiplayerLevels[i].name)) {
                return multiplayerLevels[i];
            }
        }
        return new MultiplayerLevel(levelName, LevelBadges.BunnyPopulationBadge);
    }

    private void SetBadgesBasedOnMultiplayerLevel(MultiplayerLevel lvl) {
        // Walks all three slots: for "Bromancer", which has two badges, slots 0 and 1 show the
        // bunny and cow icons and texts while slot 2 is hidden.
        for (int i = 0; i < maxBadgesAtOnce; i++) {
            if (i < lvl.levelBadges.Length) {
                this.useableMouseOvers[i].gameObject.SetActive(true);
                this.useableMouseOvers[i].spriteRend.sprite = badgeSprites[lvl.levelBadges[i]];
                this.useableMouseOvers[i].text.text = badgeExplenations[lvl.levelBadges[i]];
            }
            else {
                this.useableMouseOvers[i].gameObject.SetActive(false);
            }
        }
    }

    void Awake() {
        LevelBadgeManager.instance = this;

        if (badgeSprites == null) {
            badgeSprites = new Dictionary<LevelBadges, Sprite> {
                {LevelBadges.BunnyPopulationBadge, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBunnyPopulationSprite()},
                {LevelBadges.QueenBadge, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenSmallSprite()},
                {LevelBadges.CowBadge, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCowPopulationSprite()},
                {LevelBadges.WindmillBadge, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWindmillSprite()},
                {LevelBadges.NomnomBadge, Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetNomnomSprite()}
            };
        }


        this.useableMouseOvers = new MessageOnMouseOver[maxBadgesAtOnce];
        for (int i = 0; i < maxBadgesAtOnce; i++) {
            // Clones share the template's parent and start at its local position; each is shifted
            // 1.5 units right per index, so the slots sit at 0, 1.5 and 3.
            GameObject go = GameObject.Instantiate(this.mouseOver.gameObject, this.mouseOver.transform.parent);
            go.transform.localPosition += Vector3.right * 1.5f * i;
            this.useableMouseOvers[i] = go.GetComponent<MessageOnMouseOver>();
        }
       
        this.mouseOver.gameObject.SetActive(false);
        // SetLevel passes the name to StartsWith, so a null name becomes empty, which falls back
        // to the default badge.
        if (lastLvl == null) {
            LevelBadgeManager.lastLvl = string.Empty;
        }
        LevelBadgeManager.SetLevel(lastLvl);
    }
}
