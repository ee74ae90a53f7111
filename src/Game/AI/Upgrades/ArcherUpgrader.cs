/*
 * Applies levelled upgrades to an archer. Start replays the first startLevel entries without
 * charging gold, and TryUpgrade sells the next one. Each applied upgrade adds speed and arrows,
 * shortens the attack interval, refreshes the flag's range viewer and swaps the animation sprites
 * for the current level. level, maxLevel and buttonUpgrader come from UnitUpgrader.
 */
using UnityEngine;
using Game.Audio;
using Game.UI;
using Game.STATICS;

namespace Game.AI.Upgrades{
    public class ArcherUpgrader : UnitUpgrader
    {
        [HideInInspector]
        public ArcherAttackScript archerAttackScript;
        [HideInInspector]
        public UnitMovement archerMovementScript;
        [HideInInspector]
        public FlagManager flagManager;

        [SerializeField]
        public int startLevel;

        [SerializeField]
        public ArcherUpgrade [] upgrades;

        void Awake()
        {
            maxLevel = upgrades.Length;

            archerAttackScript = GetComponent<ArcherAttackScript>();
            archerMovementScript = GetComponent<UnitMovement>();
            flagManager = GetComponent<FlagManager>();
        }

        void Start()
        {
            // Both bounds guard the loop, so a startLevel above the table size stops at its end.
            // level rises after each UseUpgrade, and the final SetArcherSprites below uses the
            // finished level.
            for(int i = 0; i < startLevel && i < upgrades.Length; i++)
            {
                UseUpgrade(upgrades[i]);
                level ++;
            }

            flagManager.flag.buttonUpgrader.SetLevel();
            flagManager.SetRangeViewer(archerAttackScript.detectionDistance);
            SetArcherSprites();
        }

        public void UseUpgrade(ArcherUpgrade soldierUpgrade)
        {
            archerMovementScript.speed += soldierUpgrade.increaseInSpeed;
            archerAttackScript.numberOfArrows += soldierUpgrade.increaseInNumberOfArrows;
            archerAttackScript.timeBetweenAttacks -= soldierUpgrade.decreaseInTimeBetweenAttacks;
            flagManager.SetRangeViewer(archerAttackScript.detectionDistance);
            SetArcherSprites();
        }

        public override bool TryUpgrade(){
            if(upgrades.Length <= level)
            {
                PopupText.AddMovingText("Max Level Reached", buttonUpgrader.transform.position + 2.5f * Vector3.up, Vector3.up / 2, 5f, Color.grey);
                return false;
            }

            if(PlayerScript.currentGold < upgrades[level].cost)
            {
                PopupText.AddMovingText("Not enough gold", buttonUpgrader.transform.position + 2.5f * Vector3.up, Vector3.up / 2, 5, Color.grey);
                return false;
            }

            // level is raised before UseUpgrade so its sprite swap uses the new level, and
            // upgrades[level - 1] is the entry just paid for. Gold equal to the cost is enough.
            PlayerScript.currentGold -= upgrades[level].cost;
            level++;
            UseUpgrade(upgrades[level - 1]);
            return true;
        }

        /// <summary>
        /// Zero means no further level exists.
        /// </summary>
        public override int costOfNextUpgrade(){

            if(level < upgrades.Length){
                return upgrades[level].cost;
            }
            
            return 0;
        }

        public void SetArcherSprites(){
            archerAttackScript.shootPart.ReplaceSprites(RESOURCE_PREFAB_CONSTANT_PATHS.GetArcherAttackSprites(level));
            // shootPart is replaced first, so the frame count passed here already reflects the new
            // sprites.
            archerAttackScript.recoilPart.ReplaceSprites(RESOURCE_PREFAB_CONSTANT_PATHS.GetArcherAttackSprites(level),archerAttackScript.shootPart.frames.Length);
            archerAttackScript.spriteAnimation.walking.ReplaceSprites(RESOURCE_PREFAB_CONSTANT_PATHS.GetArcherWalkSprites(level));
            archerAttackScript.spriteAnimation.standing.ReplaceSprites(RESOURCE_PREFAB_CONSTANT_PATHS.GetArcherIdleSprites(level));
        }



        [System.Serializable]
        public class ArcherUpgrade : Upgrade
        {
            public float increaseInSpeed;
            public int increaseInNumberOfArrows;
            public float increaseInDamage;
            /// <summary>
            /// This is subtracted from timeBetweenAttacks. The summed decreases must stay below the
            /// base interval, since Fire divides by it to set the animation speed.
            /// </summary>
            public float decreaseInTimeBetweenAttacks;
        }
    }
}
