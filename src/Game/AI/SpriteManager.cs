/*
 * Loads bunny sprites from Resources into a table indexed by growth stage and race, and caches
 * them there. Each cell holds that stage's animation frames. Intialize must run before any getter,
 * and it returns at once if the table already exists. The getters pick a frame by stage, race and
 * index, or for the grown stage by velocity angle, using the race in column 0.
 */
using UnityEngine;

namespace Game.AI
{
public static class SpriteManager 
{
	public static Sprite[,][] sprites; // [Stages, species][spriteList]


	public static void Intialize()
	{
		if (sprites != null)
			return;

		// The table's size follows the member counts of BunnyStage and Race, but the loop fills
		// only rows 0, 1 and 2.
		int numOfRaces = System.Enum.GetNames(typeof(Race)).Length;

		sprites = new Sprite[System.Enum.GetNames(typeof(BunnyStage)).Length, System.Enum.GetNames(typeof(Race)).Length][];
		

		for (int i = 0; i < numOfRaces; i++)
		{

			// File numbers are one-based and prefixed with a literal 0, so race index 2 loads the
			// Bunny_03 files.
			int j = i + 1;
			sprites[0, i] = new Sprite[]{Resources.Load<Sprite>("Sprites/Bunnies/Baby/Bunny_0"+j.ToString()+"_Baby")};
			
			sprites[1, i] = new Sprite[] 
				{
					Resources.Load<Sprite>("Sprites/Bunnies/Teen/Bunny_0"+j.ToString()+"_Teen_1"),
					Resources.Load<Sprite>("Sprites/Bunnies/Teen/Bunny_0"+j.ToString()+"_Teen_2"),
					Resources.Load<Sprite>("Sprites/Bunnies/Teen/Bunny_0"+j.ToString()+"_Teen_3"),
					Resources.Load<Sprite>("Sprites/Bunnies/Teen/Bunny_0"+j.ToString()+"_Teen_4"),
					Resources.Load<Sprite>("Sprites/Bunnies/Teen/Bunny_0"+j.ToString()+"_Teen_5"),
					Resources.Load<Sprite>("Sprites/Bunnies/Teen/Bunny_0"+j.ToString()+"_Teen_6"),
				};
			
			sprites[2, i] = new Sprite[] 
				{
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_1"),
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_2"),
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_3"),
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_4"),
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_5"),
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_6"),
					Resources.Load<Sprite>("Sprites/Bunnies/Big/Bunny_0"+j.ToString()+"_Hop_6"),
				};
		}
	}

	public enum ChildSprites {Still}
	public enum TeenSprites {Sitting=0, ReadyToJump =1, HighUp=2, LowUp=3, LowDown = 4, HighDown=5}
	public enum AdultSprites {Gazing=0, ReadyToJump =1, AboutToJump =2, HighUp=3, LowUp=4, LowDown = 5, HighDown=6}

	public static Sprite GetGrownSpriteByVelocityAngle(float angle)
	{
		// Angle bands in degrees: below 40 gives HighUp, 40 to under 60 gives LowUp, 60 to under
		// 100 gives LowDown, and 100 or more gives HighDown. For example, 75 returns LowDown.
		if (angle < 40)
			return sprites[(int)BunnyStage.Grown , 0][(int)AdultSprites.HighUp];
		else if (angle < 60)
			return sprites[(int)BunnyStage.Grown , 0][(int)AdultSprites.LowUp];
		else if (angle < 100)
			return sprites[(int)BunnyStage.Grown , 0][(int)AdultSprites.LowDown];
		else
			return sprites[(int)BunnyStage.Grown , 0][(int)AdultSprites.HighDown];

	}

	public static Sprite GetStillGrownSprite()
	{
		return sprites[(int)BunnyStage.Grown , 0][(int)AdultSprites.Gazing];
	}
	
	public static Sprite GetSpriteFor(BunnyStage stage, Race race, int spriteID)
	{
		return sprites[(int)stage , (int)race][spriteID];
	}
}
}
