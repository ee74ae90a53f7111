/*
 * An ability that sets the bunny's rigidbody mass to 0.7 at Start and supplies a jump-boot sign
 * drawn at offset 0.3.
 */
using UnityEngine;

namespace Game.Animal{
public class BouncyBunny : MonoBehaviour, AnimalAbility
{
    
   public Sprite abilitySignSprite()
   {
        return SPRITE_HOLDER.GetSprite(SPRITE_HOLDER.SpriteImages.BunnyJumpBoot);
   }

   public float signOffset()
   {
       return 0.3f;
   }

   public void Start()
   {
        GetComponent<Rigidbody2D>().mass = 0.7f;
   }

    
}
}
