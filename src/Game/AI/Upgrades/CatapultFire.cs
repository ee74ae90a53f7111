/*
 * Upgrade that spends gold to fire the Fireable on the same object. TryUpgrade needs CanFire and
 * enough gold, then deducts cost, counts the shot and fires. Any failure shows "Not enough gold".
 * A static shot counter is reset before each level load through a hook registered in Awake.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.AI.Upgrades
{
    public class CatapultFire : UnitUpgrader
    {
        

        [SerializeField]
        public int cost = 100;

        [HideInInspector]
        public Fireable fireDevice;

        [HideInInspector]
        public FlagManager flagManager;

        private static UnityAction hk;



        public static void OnLevelPreLoad()
        {
            numberOfTimesFired = 0;
        }

        public static int numberOfTimesFired;

        // Use this for initialization
        private void Awake()
        {
            // One level, so the button offers a single repeatable action.
            maxLevel = 1;

            fireDevice = GetComponent<Fireable>();


            // Each instance registers the hook; repeated resets to 0 have the same result.
            LevelLoader.AddPreLevelChange(OnLevelPreLoad);
        }


        public override bool TryUpgrade()
        {
            if (fireDevice.CanFire() && PlayerScript.currentGold >= cost)
            {
                PlayerScript.currentGold -= cost;

                numberOfTimesFired++;

                fireDevice.Fire();
                return true;
            }


            PopupText.AddMovingText("Not enough gold", buttonUpgrader.transform.position + Vector3.up * 2.5f, Vector3.up / 2f, 5f, Color.grey);

            return false;
        }

        public override int costOfNextUpgrade()
        {
            return cost;
        }

        public override string Description()
        {
            return "Fire! (costs: " + cost + ")";
        }
    }
}
