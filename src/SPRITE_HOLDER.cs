/*
 * Loads the sprites under one Resources folder once and serves them by SpriteImages value. The
 * array is filled by matching each enum member's name to a sprite name, so a sprite must be named
 * exactly like its member.
 */
using UnityEngine;

public static class SPRITE_HOLDER
{
    public const string BunnyWheatEaterDisplayerPath = "";
    public const string BunnyAttackerDisplayerPath = "";
    
    public const string JumperBunnyDisplayerPath = "Sprites/BashSprites/JumpBoot";
    public enum SpriteImages
    {
        BunnyWheatEatingSign,
        BunnyAttackSign,
        BunnyJumpBoot
    }

    private static Sprite[] _tempSpriteSheet;
    public static void IntializeSprites()
    {
        // Loading happens once; later calls return at once.
        if (_tempSpriteSheet != null)
        { return; }


        string[] spriteNames = System.Enum.GetNames(typeof(SpriteImages));
        _tempSpriteSheet = new Sprite[spriteNames.Length];
        Sprite[] temp = Resources.LoadAll<Sprite>( "Sprites/BashSprites/TempSprites");
        // Slot k belongs to the k-th enum name, which matches the member's int value while members
        // keep their default numbering; a name with no matching sprite leaves its slot null.
        for (int k = 0; k < _tempSpriteSheet.Length; ++k)
        {
            _tempSpriteSheet[k] = GetSpriteFromArray( spriteNames[k], temp);

        }
    }


    public static Sprite GetSpriteFromArray(string name, Sprite[] spriteArray)
    {
        for (int k = 0; k < spriteArray.Length; ++k)
        {
            if (spriteArray[k].name == name)
            {
                return spriteArray[k];
            }
        }
        return null;
    }



    public static Sprite GetSprite(SpriteImages spriteType)
    {
        // Every lookup makes sure the array is loaded first.
        IntializeSprites();
        return _tempSpriteSheet[(int)spriteType];
    }
}
