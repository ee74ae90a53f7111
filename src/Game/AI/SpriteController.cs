using Game.Animal;
using UnityEngine;

namespace Game.AI
{
    /// <summary>
    /// Base for the classes that handle how a bunny should be animated
    /// </summary>
    public abstract class SpriteController
    {
        public MovementManager bunnyAI;
        public Race race;

        public abstract void UpdateSprite();

        public void SetController(MovementManager bunnyAI, Race race)
        {
            // Loads the sprite tables before any subclass constructor asks for a sprite.
            SpriteManager.Intialize();
            this.bunnyAI = bunnyAI;
            this.race = race;
        }
    }
}
