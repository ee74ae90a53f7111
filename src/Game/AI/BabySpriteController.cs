/*
 * Sets a baby bunny's first frame for its race and a small centred box collider; UpdateSprite does
 * nothing, so that frame stays.
 */
using Game.Animal;
using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Handles how the babibunny shoud be animated
    /// </summary>
    public class BabySpriteController : SpriteController
    {
        public BabySpriteController(MovementManager bunnyAI, Race race)
        {

            // SetController must come first: it assigns this.bunnyAI, read on the next line, and
            // initialises SpriteManager before the sprite lookup.
            SetController( bunnyAI,  race);
            this.bunnyAI.spriteRend.sprite = SpriteManager.GetSpriteFor(BunnyStage.Baby, race, 0);
            bunnyAI.box.offset = Vector2.zero;
            this.bunnyAI.box.size = new Vector2(0.3125f, 0.3125f);

        }
        public override void UpdateSprite()
        {
        }




    }
}
