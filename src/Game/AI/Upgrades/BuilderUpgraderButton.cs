/*
 * Spends gold to spawn a builder block at the mouse and hands it to the player to drag. A click
 * goes through only when the cooldown has run out and gold covers wallCost. Any block the builder
 * is still waiting on is then cancelled and refunded, and a new block is parented to the button's
 * ground and selected. Placed starts the cooldown when a block is built, and Update shows the cost
 * and a selected sprite while the block is held.
 */
using UnityEngine;

namespace Game.AI.Upgrades {
    public class BuilderUpgraderButton : ButtonUpgrader {

        [HideInInspector] public BuilderUpgrader builderUpgrader;
        [HideInInspector] public DropScript dropScript;
        [HideInInspector] public BuilderBlock block;
        [HideInInspector] public GroundSpriteCreator belongingGround;

        [SerializeField] public Sprite cancelBlockSprite;

        /// <summary>
        /// Starts far in the past so the first click is not held back by the cooldown.
        /// </summary>
        [HideInInspector] public float timeForNextAvailable = -500;
        [SerializeField] public float wallCost = 25;

        public override void Start() {
            base.Start();
            enabled = true;

            dropScript = GetComponentInParent<DropScript>();
            builderUpgrader = dropScript.flagManager.GetComponent<BuilderUpgrader>();
        }

        public override void Clicked() {
            base.Clicked();

            if (unitUpgrader != null && Time.fixedTime > timeForNextAvailable && wallCost <= PlayerScript.currentGold) {
                // Gold is taken as soon as the block is spawned; CancelBuild gives it back if the
                // block is dropped at an invalid spot or replaced.
                PlayerScript.currentGold -= wallCost;
                if (unitUpgrader.TryUpgrade()) {

                    if (builderUpgrader.builderMovement.toBuild != null) {
                        builderUpgrader.builderMovement.toBuild.CancelBuild();
                    }

                    belongingGround = GroundSpriteCreator.GetBelongingGround(transform);
                    block = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBuilderBlock().GetComponent<BuilderBlock>();
                    block.transform.SetParent(belongingGround.transform);

                    block.transform.SetXY(UnitControl.mousePos);
                    block.SetBlock(this);
                    UnitControl.instance.SelectButton(block);
                }
            } else {
                // Shown whenever a check fails, including while the cooldown is still running.
                PopupText.AddMovingText("Not enough gold", transform.position + Vector3.up * 2.5f, Vector3.up / 2, 5f, Color.grey);
            }
        }

        public void Update() {
            text.text = Description();
            text.gameObject.SetActive(true);
            spritRend.sprite = (block && block.held) ? selected : unselected;
        }

        public void Placed(float lifeTime) {
            // The cooldown length comes from the builder, not from the lifeTime passed in.
            timeForNextAvailable = Time.fixedTime + builderUpgrader.cooldown;
        }

        public override string Description() {
            if (!builderUpgrader) return string.Empty;
            return wallCost + "G";
        }

        public override void SetLevel() {
            //none needed
        }

        public override void SetSprite(Sprite sprite) {
            //none needed
        }

        public override AudioClip SoundToPlay() {
            return null;
        }

        public override void OnRelease() {
            onUse.Invoke();
        }
    }
}
