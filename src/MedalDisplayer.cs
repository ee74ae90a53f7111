/*
 * Shows one star medal, or the all-stars medal, on the end screen. Awake picks the level's star
 * condition for medalIndicator, builds its medal as a child and copies the medal's sprite to the
 * background. It also fills a child Text with the condition's explanation. Newly earned medals go
 * to MedalAwarder for a staggered zoom, with a sound on impact. Medals that are not new are
 * hidden, and an all-stars display that is not new deactivates its whole object; MedalNew is false
 * for every medal after a loss.
 */
using Game.Audio;
using Game.EndScreen;
using UnityEngine;
using UnityEngine.UI;

public class MedalDisplayer : MonoBehaviour
{
    public enum MedalIndicator
    { 
        first,
        second,
        third,
        all
    }

    [HideInInspector]
    public LevelManager.StarCondition starCondition;

    public MedalIndicator medalIndicator;

    [HideInInspector]
    public bool medalSlamDeserved;
    [HideInInspector]
    public bool awarded;

    private SpriteRenderer bgSprite; 
    private GameObject medal;

    public bool automaticReward = true;

    private int starIndex;

    private void Awake()
    {
        if(medalIndicator == MedalIndicator.first)
        {
            starCondition = LevelManager.currentLevel.firstStar;
        }
        else if(medalIndicator == MedalIndicator.second)
        {
            starCondition = LevelManager.currentLevel.secondStar;
        }
        else if(medalIndicator == MedalIndicator.third)
        {
            starCondition = LevelManager.currentLevel.thirdStar;
        }
        else
        {
            starCondition = null;
        }

        // The enum order doubles as the queue index and the sound index: first 0, second 1, third
        // 2, all 3.
        starIndex = (int)medalIndicator;

        bgSprite = GetComponent<SpriteRenderer>();
        if(medalIndicator != MedalIndicator.all)
        {
            medal = starCondition.Medal();
            medal.transform.SetParent(transform, false);
            medal.transform.localPosition = new Vector3(0, 0, -0.1f);
            bgSprite.sprite = medal.GetComponent<SpriteRenderer>().sprite;
            if (MedalNew())
            {
                IntiateAward();
            }
            else
            {
                // Only the medal child is hidden; the background sprite, which has the same image,
                // stays visible.
                medal.gameObject.SetActive(false);
            }
            Text explination = GetComponentInChildren<Text>();
            if(explination)
            {
                explination.text = starCondition.Explenation();
            }

        }
        else
        {
            if (MedalNew())
            {
                IntiateAward();
            }
            else
            {
                bgSprite.enabled = false;
                gameObject.SetActive(false);
            }
        }
    }

    public void PlayMedalAwardAnim()
    {
        // Does nothing unless medalSlamDeserved has been set to true.
        if (!medalSlamDeserved) { return; }

        if (medal != null) { medal.gameObject.SetActive(true); }
        IntiateAward();
    }

    public void IntiateAward()
    {
        // awarded stops the same medal from being queued twice, for example when both Awake and
        // PlayMedalAwardAnim run.
        if (awarded) { return; }
        if (medalIndicator == MedalIndicator.all)
        {
            bgSprite.enabled = true;
            // The all-stars display animates its own object, which AwardObject deactivates until
            // MedalAwarder reaches it. A single medal animates its child instead.
            Game.EndScreen.MedalZoomIn medal = MedalAwarder.AwardObject(gameObject, starIndex);
            medal.onSlap.AddListener(PlaySound);
            medal.shakeLength = 0.8f; 
        }
        else
        {
            medal.gameObject.SetActive(true);
            // Activating first means the MedalZoomIn added here runs Awake at once, so onSlap
            // exists before AddListener.
            MedalAwarder.AwardObject(medal, starIndex).onSlap.AddListener(PlaySound);
        }
        awarded = true;
    }
    public void PlaySound()
    {
        EndScreenAudio.PlayMedalSound(starIndex);
    }
    public bool MedalUnlocked()
    {
        if(medalIndicator == MedalIndicator.first)
        {
            return LevelManager.currentLevel.star1;
        }
        else if(medalIndicator == MedalIndicator.second)
        {
            return LevelManager.currentLevel.star2;
        }
        else if(medalIndicator == MedalIndicator.third)
        {
            return LevelManager.currentLevel.star3;
        }
        else
        {
            // The all-stars display counts as unlocked without any check.
            return true;
        }
    }
    public bool MedalNew()
    {
        if(!PlayerScript.EndGameInformation.won) { return false; }

        if (medalIndicator == MedalIndicator.first)
        {
            return LevelManager.star1New;
        }
        else if (medalIndicator == MedalIndicator.second)
        {
            return LevelManager.star2New;
        }
        else if (medalIndicator == MedalIndicator.third)
        {
            return LevelManager.star3New;
        }
        else if (medalIndicator == MedalIndicator.all)
        {
            return LevelManager.tripleStarNew;
        }
        return false;
    }
}
