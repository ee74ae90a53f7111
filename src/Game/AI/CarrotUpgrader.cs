/*
 * Levels up a carrot unit through a serialized list of upgrades. Each adds speed, health and
 * drop-off range to sibling components and swaps the sprites for the new level. Awake caches the
 * components and sets maxLevel to the number of upgrades. Start applies the first startLevel
 * upgrades for free, then refreshes the flag's button and the sprites. TryUpgrade buys the next
 * upgrade with player gold, or shows a popup and refuses at max level or when gold is short.
 */
using UnityEngine;
using Game.STATICS;
using Game.Animation;

namespace Game.AI
{
    public class CarrotUpgrader : Upgrades.UnitUpgrader
    {       
        [System.Serializable]
        public class CarrotUpgrades : Upgrades.Upgrade
        {
            public float increaseInSpeed;
            public float increaseInHealth;
            public float increaseInRangeBeforeDropOff;
        }
        [HideInInspector]
        public EatableCarrotPerson carrotPerson;
        [HideInInspector]
        public UnitMovement unitMovement;
        [HideInInspector]
        public FlagManager flagManager;
        [HideInInspector]
        public JumpAttractor jumpAttractor;
        [HideInInspector]
        public JumpInducer jumpInducer;
        [HideInInspector]
        public SpriteAnimation spriteAnimation;
        [HideInInspector]
        public Sprite[] deathSprites;
        [SerializeField]
        public CarrotUpgrades[] upgrades;
        [SerializeField]
        public uint startLevel;

        void Awake()
        {
            level = 0;
            // Levels range from 0 to upgrades.Length.
            maxLevel = upgrades.Length;
            carrotPerson = GetComponent<EatableCarrotPerson>();
            unitMovement = GetComponent<UnitMovement>();
            jumpAttractor = GetComponent<JumpAttractor>();
            jumpInducer = GetComponent<JumpInducer>();
            flagManager = GetComponent<FlagManager>();
            spriteAnimation = GetComponent<SpriteAnimation>();
        }

        void Start()
        {
            // Example: startLevel 2 with 3 upgrades applies upgrades 0 and 1 and ends at level 2.
            // startLevel 5 stops at level 3.
            for (int i = 0; i < startLevel && i < upgrades.Length; i++)
            {
                UseUpgrade(upgrades[i]);
                level++;
            }

            // This reads flagManager.flag, so the FlagManager must already have its flag assigned.
            flagManager.flag.buttonUpgrader.SetLevel();
            SetSoldierSprites();
        }

        public void UseUpgrade(CarrotUpgrades carrotUpgrade)
        {
            unitMovement.speed += carrotUpgrade.increaseInSpeed;
            carrotPerson.AddHealth(carrotUpgrade.increaseInHealth);
            jumpAttractor.SetDistanceForDropOff(jumpAttractor.distanceForDropOff + carrotUpgrade.increaseInRangeBeforeDropOff);
            jumpInducer.distanceForDropOff += carrotUpgrade.increaseInRangeBeforeDropOff;


            // TryUpgrade raises level first, so here the sprites match the new level. During Start
            // the level lags by one at this point, and the final SetSoldierSprites call there
            // brings the sprites up to date.
            SetSoldierSprites();
        }

        public override bool TryUpgrade()
        {
            if (upgrades.Length <= level)
            {
                PopupText.AddMovingText("Max Level Reached", buttonUpgrader.transform.position + Vector3.up * 2.5f, Vector3.up / 2, 5f, Color.grey);
                return false;
            }

            // Cost is checked before anything changes, so gold and level move only on success. The
            // popup is positioned using buttonUpgrader, which ButtonUpgrader.SetLevel assigns.
            if (PlayerScript.currentGold < upgrades[level].cost)
            {
                PopupText.AddMovingText("Not enough gold", buttonUpgrader.transform.position + Vector3.up * 2.5f, Vector3.up / 2, 5f, Color.grey);
                return false;
            }

            PlayerScript.currentGold -= upgrades[level].cost;
            level++;
            UseUpgrade(upgrades[level - 1]);
            return true;
        }

        public override int costOfNextUpgrade()
        {
            if (level < upgrades.Length)
            {
                return upgrades[level].cost;
            }
            else
            {
                return 0;
            }
        }

        public void SetSoldierSprites()
        {
            // Walk, idle and death sprites are all looked up for the current level. deathSprites
            // is only stored here.
            spriteAnimation.walking.ReplaceSprites(RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotWalkSprites(level));
            spriteAnimation.standing.ReplaceSprites(RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotIdleSprites(level));

            deathSprites = RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotDeathSprites(level);
        }
    }
}
