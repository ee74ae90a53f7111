/*
 * Holds a builder unit's gun, throw range and cooldown, and aims the gun. Each Update the gun
 * points at the held block, or, when none is held, matches the unit's facing and eases back
 * towards 0 degrees. BuilderBlock calls Fired when throwing starts, and the upgrade methods report
 * no cost and no description.
 */
using UnityEngine;
using Game.AI.Upgrades;

namespace Game.AI.Upgrades {
    public class BuilderUpgrader : UnitUpgrader {
        [HideInInspector] public SoldierAttackScript soldierAttackScript;
        [HideInInspector] public UnitMovement unitMovement;
        [HideInInspector] public FlagManager flagManager;
        [HideInInspector] public BuilderMovementScript builderMovement;

        [SerializeField] public LoopedPartAnimation gun;
        [SerializeField] public float cooldown = 10;

        /// <summary>
        /// Horizontal reach for placing blocks, shown by the flag's range viewer.
        /// </summary>
        [SerializeField] public float maxRange = 15;

        private void Awake() {
            level = 0;

            soldierAttackScript = GetComponent<SoldierAttackScript>();
            unitMovement = GetComponent<UnitMovement>();
            flagManager = GetComponent<FlagManager>();
            builderMovement = GetComponent<BuilderMovementScript>();
        }

        private void Start() {
            flagManager.SetRangeViewer(maxRange);

            // Moving the range highlight onto the unit at local x 0 makes it follow the unit
            // rather than the flag.
            flagManager.flag.rangeHighlight.spriteChildrenAlpha.transform.SetParent(transform);
            flagManager.flag.rangeHighlight.spriteChildrenAlpha.transform.SetLocalX(0);
        }

        /// <summary>
        /// Changes the gun's flip and mirrors its angle to match; it returns early when the flip
        /// already matches.
        /// </summary>
        void SetGunFlip(bool flipped) {
            var isCurrentlyFlipped = gun.spriteRend.flipX;
            if (isCurrentlyFlipped == flipped) return;

            var eul = gun.transform.eulerAngles;

            //edge hack for "360 should be 0" type problems, added 90 so 270 isn't angle close to 0 on 90 
            if (gun.spriteRend.flipX) {
                // Example: flipped at 300 gives 90 + (-30) = 60, and unflipped at 60 gives 270 +
                // 30 = 300, so each flip maps the angle to its mirror image.
                eul.z = 90 + Mathf.DeltaAngle(eul.z, 270);
            } else {
                eul.z = 270 + Mathf.DeltaAngle(eul.z, 90);
            }
            gun.transform.eulerAngles = eul;

            gun.spriteRend.flipX = flipped;
        }

        void Update() {
            if (builderMovement.toBuild && builderMovement.toBuild.held) {
                Vector2 builtAt = builderMovement.toBuild.transform.position;
                Vector2 thisAt = transform.position;
                // The gun flips when the block lies at a greater x than the builder.
                bool isLeft = builtAt.x > thisAt.x;
                SetGunFlip(isLeft);
                gun.transform.LookAt2D(builderMovement.toBuild.transform.position, isLeft ? 270 : 90);
            } else {
                SetGunFlip(unitMovement.spriteRend.flipX);
                var eul = gun.transform.eulerAngles;
                // Each frame moves a Time.deltaTime fraction of the remaining angle, so the gun
                // eases towards 0 rather than snapping.
                eul.z = Mathf.LerpAngle(eul.z, 0, Time.deltaTime);
                gun.transform.eulerAngles = eul;
            }
        }

        /// <summary>
        /// Restarts the gun animation by resetting its elapsed time.
        /// </summary>
        public void Fired() {
            //fire bullet
            gun.timePassed = 0;
        }

        public override bool TryUpgrade() {
            return true;
        }

        public override int costOfNextUpgrade() {
            return 0;
        }

        public override string Description() {
            return string.Empty;
        }
    }
}
