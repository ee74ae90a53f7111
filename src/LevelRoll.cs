/*
 * Rolls through random levels before settling on a chosen one. StartRoll enables the component and
 * resets progress. Each Update advances normalized time over timeForRoll and maps it through
 * rollAnimation to a step count, setting a new random level whenever that count rises. When time
 * reaches 1, it sets levelToEndOn, disables itself, allows skipping and hides the skip bubbles.
 */
using UnityEngine;



using Game;
using Game.AI;
using Game.Animation;
using Game.Animal;
using Game.Audio;



public class LevelRoll : MonoBehaviour
{
	public static LevelRoll instance;



    public static bool skippingAllowed = false;



    public static bool rightPlayerRequested;



    public AnimationCurve rollAnimation;



	public int numberOfLevelsToRollThrough;

    public int levelToEndOn;



    public int indexOfLastRolledLevel;



    public float timeAlongRoll = 0;
    public float timeForRoll = 4;



	public int prevLevelIndex;



	void Awake ()
    {
		instance = this;

        indexOfLastRolledLevel = 0;



        enabled = false;
	}



    void Update ()
    {
        timeAlongRoll += Time.deltaTime / timeForRoll;

        if (timeAlongRoll < 1)
        {
            skippingAllowed = false;



            // The curve value is scaled to a step: a value of 0.5 with 10 levels to roll gives
            // step 5, and a new level is picked only when the step passes the last one.
            int levelId = (int) (rollAnimation.Evaluate(timeAlongRoll) * numberOfLevelsToRollThrough);



            if (indexOfLastRolledLevel < levelId)
            {
                indexOfLastRolledLevel = levelId;



                int numberOfLevels = NetworkingMenu.noobMatch ? NetworkingMenu.instance.noobLevels.Count : NetworkingMenu.instance.levels.Count;



                int levelIndex = Random.Range(0, numberOfLevels);



                NetworkingMenu.UpdateNoobMatchStatus();



                // A repeat of the previous pick is moved to the next index, wrapped to the level
                // count.
                if (levelIndex == prevLevelIndex)
					levelIndex = GameMath.WrapIndex(levelIndex + 1, numberOfLevels);

				prevLevelIndex = levelIndex;



                NetworkingMenu.SetLevel(levelIndex);
            }
        }
        else
		{
			NetworkingMenu.SetLevel (levelToEndOn);

            enabled = false;



            skippingAllowed = true;

			SkipBubbleManager.HideBubbles();
        }
    }



	public void StartRoll(int endLevel, bool withSkipBubbles = true)
    {
		enabled = true;



        SkipBubbleManager.ShowBubble(rightPlayerRequested);



		levelToEndOn = endLevel;



        indexOfLastRolledLevel = 0;
        timeAlongRoll = 0;



        // Bubbles are always shown first, then hidden at once when not wanted.
        if (!withSkipBubbles)
            SkipBubbleManager.InstantHideBubbles();
	}	
}
