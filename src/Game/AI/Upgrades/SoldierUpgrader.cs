/*
 * Levels up a soldier by adding each SoldierUpgrade's stat increases to the sibling movement and
 * attack components, then refreshing the flag's range display and the sprites for the current
 * level. Start applies the first startLevel upgrades without charging gold, and TryUpgrade later
 * buys the next one. Upgrades stack additively, so stats at any level are the base values plus the
 * sum of the applied entries.
 */
using System;
using Game.Animation;
using UnityEngine;

namespace Game.AI.Upgrades
{
    public class SoldierUpgrader : UnitUpgrader
    {
        [HideInInspector] public SoldierAttackScript soldierAttackScript;
        [HideInInspector] public SpriteAnimation spriteAnimation;
        [HideInInspector] public UnitMovement unitMovement;
        [HideInInspector] public FlagManager flagManager;
        
        [SerializeField] public SoldierUpgrade[] upgrades;
        [SerializeField] public uint startLevel;
        
        void Awake()
        {
            // maxLevel is the number of entries; level counts the applied ones and also indexes
            // the next.
            level = 0;
            maxLevel = upgrades.Length;
            soldierAttackScript = GetComponent<SoldierAttackScript>();
            unitMovement = GetComponent<UnitMovement>();
            flagManager = GetComponent<FlagManager>();
            spriteAnimation = GetComponent<SpriteAnimation>();
        }

        void Start()
        {
            // Example: startLevel 5 with 3 entries applies entries 0 to 2 and leaves level at 3.
            for (int i = 0; i < startLevel && i < upgrades.Length; i++)
            {
                UseUpgrade(upgrades[i]);
                // level rises after UseUpgrade here, so each per-step sprite swap uses the
                // previous level; the SetSoldierSprites call below sets the final look.
                level++;
            }
            flagManager.flag.buttonUpgrader.SetLevel();
            
            flagManager.SetRangeViewer(soldierAttackScript.maxDetectionDistance);
            
            SetSoldierSprites();
        }

        /// <summary>
        /// Uses the soldier upgrade sent in to upgrade the soldier based on the values in that upgrade
        /// </summary>
        /// <param name="soldierUpgrade"></param>
        public void UseUpgrade(SoldierUpgrade soldierUpgrade)
        {
            // Values are added, not assigned, so applying an entry twice doubles its effect.
            unitMovement.speed += soldierUpgrade.increaseInSpeed;
            soldierAttackScript.attackDamage += soldierUpgrade.increaseInDamage;
            soldierAttackScript.attackPushPower += soldierUpgrade.increaseInPushPower;
            soldierAttackScript.swordAttack.speed += soldierUpgrade.increaseInAttackSpeed; 
            
            flagManager.SetRangeViewer(soldierAttackScript.maxDetectionDistance);
            
            SetSoldierSprites();
        }

        public override bool TryUpgrade()
        {
            if (upgrades.Length <= level)
            {
                PopupText.AddMovingText("Max Level Reached", buttonUpgrader.transform.position+Vector3.up*2.5f,
                    Vector3.up/2, 5, Color.grey);
                return false;
            }
            
            if (PlayerScript.currentGold < upgrades[level].cost)
            {
                PopupText.AddMovingText("Not enough gold", buttonUpgrader.transform.position+Vector3.up*2.5f,
                    Vector3.up/2, 5, Color.grey);
                return false;
            }
            
            // Gold is spent only after both checks pass.
            PlayerScript.currentGold -= upgrades[level].cost;
            
            // level is raised before UseUpgrade so its SetSoldierSprites call loads the sprites
            // for the new level.
            level++;
            UseUpgrade(upgrades[level-1]);
            return true;
        }

        public override int costOfNextUpgrade()
        {
            if (level < upgrades.Length)
            {
                return upgrades[level].cost;
            }

            // Returns 0 at max level, where TryUpgrade refuses.
            return 0;
        }

        public void SetSoldierSprites()
        {
            soldierAttackScript.swordAttack.ReplaceSprites(
             STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSoldierAttackSprites(level));
        
            spriteAnimation.walking.ReplaceSprites(
             STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSoldierWalkSprites(level));
        
            spriteAnimation.standing.ReplaceSprites(
             STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSoldierIdleSprites(level));
        }
        
        [Serializable]
        public class SoldierUpgrade : Upgrade
        {
            public float increaseInSpeed;
            public float increaseInDamage;
            public float increaseInPushPower;
            public float increaseInAttackSpeed;
        }
    }
}
