/*
 * Drives a builder unit. While a block is waiting to be built, it walks towards the block's x and
 * calls Build once close enough and the block has been released at a valid spot; otherwise it
 * follows its flag. BuilderBlock.SetBlock sets toBuild and Build clears it.
 */
using UnityEngine;

namespace Game.AI {
    [RequireComponent(typeof(UnitMovement))]
    public class BuilderMovementScript : MonoBehaviour {

        [HideInInspector]
        public UnitMovement unitMovement;
        [HideInInspector] public BuilderBlock toBuild;
        [HideInInspector] public Upgrades.BuilderUpgrader upgraderButton;

        [SerializeField] public float flagOffset = 2;

        private void Awake() {
            unitMovement = GetComponent<UnitMovement>();
            upgraderButton = GetComponent<Upgrades.BuilderUpgrader>();
        }

        public void FixedUpdate() {
            if (toBuild) {
                // Keeps 1 unit more margin than the block's own validity check: with maxRange 15
                // the builder stops under 14 units away.
                bool cansee = Mathf.Abs(toBuild.transform.position.x - transform.position.x) + 1f < upgraderButton.maxRange;
                unitMovement.spriteRend.flipX = !upgraderButton.gun.spriteRend.flipX;
                if (!cansee) {
                    unitMovement.targetXPosition = toBuild.transform.position.x;
                    unitMovement.MoveTowardsTarget();
                } else {
                    if (toBuild.building) {
                        toBuild.Build();
                    }
                }
            } else {
                unitMovement.MoveTowardsFlag();
            }
        }
    }
}
