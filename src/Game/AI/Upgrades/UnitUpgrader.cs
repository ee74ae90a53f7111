using UnityEngine;

namespace Game.AI.Upgrades
{
    /// <summary>
    /// Base of everything a flag's upgrade button can act on. level counts the upgrades bought, up
    /// to maxLevel; the plain TryUpgrade pays costOfNextUpgrade from the player's gold and raises
    /// the level, or shows why it could not above the button.
    /// </summary>
    public abstract class UnitUpgrader : MonoBehaviour
    {
        [HideInInspector]
        public int level;
        [HideInInspector]
        public int maxLevel;
        /// <summary>
        /// Set by the button (ButtonUpgrader.SetLevel); popups are placed above it.
        /// </summary>
        [HideInInspector]
        public ButtonUpgrader buttonUpgrader;

        public virtual bool TryUpgrade()
        {
            Vector3 popupPos = (buttonUpgrader ? buttonUpgrader.transform.position : transform.position) + Vector3.up * 2.5f;

            if (level >= maxLevel)
            {
                PopupText.AddMovingText("Max Level Reached", popupPos, Vector3.up / 2, 5, Color.grey);
                return false;
            }

            int cost = costOfNextUpgrade();
            if (PlayerScript.currentGold < cost)
            {
                PopupText.AddMovingText("Not enough gold", popupPos, Vector3.up / 2, 5, Color.grey);
                return false;
            }

            PlayerScript.currentGold -= cost;
            level++;
            return true;
        }

        /// <summary>
        /// Zero means free, or nothing left to buy.
        /// </summary>
        public virtual int costOfNextUpgrade()
        {
            return 0;
        }

        /// <summary>
        /// Text shown for the upgrade button.
        /// </summary>
        public virtual string Description()
        {
            if (level >= maxLevel)
            {
                return "Max Level";
            }
            return "Upgrade (costs: " + costOfNextUpgrade() + ")";
        }
    }
}
