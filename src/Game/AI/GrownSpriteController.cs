/*
 * Picks a grown bunny's sprite frame each update from its motion: a flight frame chosen by
 * direction while it moves, or a crouch frame as its next hop nears.
 */
using Game.Animal;
using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Handles how the grown bunny shoud be animated
    /// </summary>
    public class GrownSpriteController : SpriteController
    {
        public GrownSpriteController(MovementManager bunnyAI, Race race)
        {

            SetController(bunnyAI, race);
            bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 0);

            this.bunnyAI.box.size = new Vector2(0.5f, 0.625f);
            bunnyAI.box.offset = new Vector2(0.0625f, -0.0625f);
        }

        public override void UpdateSprite()
        {
            // Above speed 0.5 the bunny is shown as in the air.
            if (bunnyAI.rigid.velocity.magnitude > 0.5f)
            {
                // Vector2.Angle is unsigned, 0 to 180, so left and right hops share frames;
                // velocity (1, 1) gives 45 degrees and frame 4, straight down gives 180 and frame
                // 6.
                float angle = Vector2.Angle(Vector2.up, bunnyAI.rigid.velocity);
                if (angle < 40)
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 3);
                }
                else if (angle < 60)
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 4);
                }
                else if (angle < 100)
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 5);
                }
                else
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 6);
                }


            }
            else if (bunnyAI.timeOfNextJump - Time.fixedTime < 0.2f)
            {
                bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 2);
            }
            else if (bunnyAI.timeOfNextJump - Time.fixedTime < 0.4f)
            {
                bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 1);
            }
            else
            {
                bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Grown, race, 0);
            }
        }
    }
}
