/*
 * Builds a bunny animation list at startup from the sprite row at index [2, 1] of the shared
 * sprite table. Each sprite becomes a frame with 0.1 as its first argument, and the first sprite
 * is appended once more as a closing frame with 99999 instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class BunnySwarm : MonoBehaviour
{

    public int numOfBunnies;
    [HideInInspector] public List<Game.Animation.SpriteFrame> bunnyAnim;

    [HideInInspector] public MapBunny mapBunnies;

    void Start()
    {
        // Set up before the sprites table is read on the next line.
        Game.AI.SpriteManager.Intialize();
        Sprite[] spriteList = Game.AI.SpriteManager.sprites[2, 1];
        bunnyAnim = new List<Game.Animation.SpriteFrame>();
        for (int i = 0; i < spriteList.Length; i++)
        {
            bunnyAnim.Add(new Game.Animation.SpriteFrame(0.1f, spriteList[i]));
        }
        // The closing frame repeats the first sprite with 99999 in place of 0.1, so its value far
        // exceeds every other frame's.
        bunnyAnim.Add(new Game.Animation.SpriteFrame(99999, spriteList[0]));
    }

    void FixedUpdate()
    {
    }

    public class MapBunny
    {
        OneTimeAnimation bunnyAnim;

    }
}
