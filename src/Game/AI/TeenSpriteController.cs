/*
 * Picks a teen bunny's sprite frame from its motion: while moving faster than 0.5 a flight frame
 * chosen by the angle from straight up, otherwise frame 1 in the last 0.2 s before a hop and frame
 * 0 at rest.
 */
using Game.Animal;
using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Handles how the teenbunny shoud be animated
    /// </summary>
    public class TeenSpriteController : SpriteController
    {
        public float startTime;
        public TeenSpriteController(MovementManager bunnyAI, Race race)
        {

            SetController(bunnyAI, race);
            bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 0);
            bunnyAI.box.offset = new Vector2(0, -0.0625f);
            bunnyAI.box.size = new Vector2(0.5f, 0.43725f);

            // startTime is set a random 0.1 to 0.2 s before now.
            startTime = Time.fixedTime - Random.Range(0.1f, 0.2f);
        }

        public override void UpdateSprite()
        {
            if (bunnyAI.rigid.velocity.magnitude > 0.5f)
            {
                // Angle bands: under 40 degrees frame 2, under 60 frame 3, under 100 frame 4, else
                // frame 5; the angle is unsigned, so a sideways hop at 90 degrees shows frame 4 on
                // either side.
                float angle = Vector2.Angle(Vector2.up, bunnyAI.rigid.velocity);
                if (angle < 40)
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 2);
                }
                else if (angle < 60)
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 3);
                }
                else if (angle < 100)
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 4);
                }
                else
                {
                    bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 5);
                }


            }
            else if (bunnyAI.timeOfNextJump - Time.fixedTime < 0.2f)
            {
                bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 1);
            }
            else
            {
                bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Teen, race, 0);
            }

        }
    }
}
