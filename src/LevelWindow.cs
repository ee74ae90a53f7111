/*
 * Fills a level-info window from a LevelManager.Level: each of three star slots gets an
 * explanation text and a sprite, and the level name, triple-star backplate and medal or no-medal
 * groups are set. The shown level and the active window sit in static fields. The static SetLevel
 * and LoadLevel therefore work from anywhere once a window has run Awake, and LoadLevel acts on
 * the level set last.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelWindow : MonoBehaviour
{
    static public LevelWindow instance;
    static public LevelManager.Level level;
    /// <summary>
    /// Loaded lazily on first use and shared by all windows; shown in star slots whose medal is not
    /// earned.
    /// </summary>
    public static Sprite emptySprite;

    public GameObject descriptionWindow;

    public StarVisualizer firstVisualizer;
    public StarVisualizer secondVisualizer;
    public StarVisualizer thirdVisualizer;

    public SpriteRenderer castleHighlight;

    public GameObject medalsParent;
    public GameObject noMedalsParent;

    public Text levelName;

    public GameObject tripleStarBackplate;

    /// <summary>
    /// Serializable so each slot's text and sprite renderer can be assigned in the inspector;
    /// either may be left null and is then skipped.
    /// </summary>
    [System.Serializable]
    public class StarVisualizer
    {
        public Text text;
        public SpriteRenderer starVisualiser;
    }

    static public void SetLevel(LevelManager.Level levelToSet) { instance.SetLevelInstance(levelToSet); }

    public void SetLevelInstance(LevelManager.Level levelToSet)
    {
        // Setting the same level again, or null, returns before anything is redrawn.
        if (level == levelToSet || levelToSet == null)
        {
            return;
        }

        level = levelToSet;

        if (!emptySprite)
        {
            emptySprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetEmptyMedalSprite();
        }

        if (firstVisualizer.text != null)
        {
            firstVisualizer.text.text = levelToSet.firstStar.Explenation();
        }

        if (secondVisualizer.text != null)
        {
            secondVisualizer.text.text = levelToSet.secondStar.Explenation();
        }

        if (thirdVisualizer.text != null)
        {
            thirdVisualizer.text.text = levelToSet.thirdStar.Explenation();
        }

        if (firstVisualizer.starVisualiser != null)
        {
            // Three cases per slot: a NonMedal goal shows no sprite, an earned star shows its
            // medal sprite, and otherwise the shared empty sprite is shown. For example, star1
            // true on a medal goal gives MedalSprite().
            if (levelToSet.firstStar is LevelManager.NonMedal)
            {
                firstVisualizer.starVisualiser.sprite = null;
            }
            else if (levelToSet.star1)
            {
                firstVisualizer.starVisualiser.sprite = levelToSet.firstStar.MedalSprite();
            }
            else
            {
                firstVisualizer.starVisualiser.sprite = emptySprite;
            }
        }

        if (secondVisualizer.starVisualiser != null)
        {
            if (levelToSet.secondStar is LevelManager.NonMedal)
            {
                secondVisualizer.starVisualiser.sprite = null;
            }
            else if (levelToSet.star2)
            {
                secondVisualizer.starVisualiser.sprite = levelToSet.secondStar.MedalSprite();
            }
            else
            {
                secondVisualizer.starVisualiser.sprite = emptySprite;
            }
        }

        if (thirdVisualizer.starVisualiser != null)
        {
            if (levelToSet.thirdStar is LevelManager.NonMedal)
            {
                thirdVisualizer.starVisualiser.sprite = null;
            }
            else if (levelToSet.star3)
            {
                thirdVisualizer.starVisualiser.sprite = levelToSet.thirdStar.MedalSprite();
            }
            else
            {
                thirdVisualizer.starVisualiser.sprite = emptySprite;
            }
        }

        if (levelName)
        {
            levelName.text = levelToSet.displayLevelName;
        }

        if (tripleStarBackplate)
        {
            tripleStarBackplate.gameObject.SetActive(level.starAll);
        }

        if (medalsParent != null)
        {
            // Whether the level has medals is judged by the first star only, and the two groups
            // are set to opposite states.
            medalsParent.SetActive(!(level.firstStar is LevelManager.NonMedal));
        }

        noMedalsParent.SetActive(level.firstStar is LevelManager.NonMedal);
    }

    static public void LoadLevel()
    {
        // Music is faded toward silence before the level set last is loaded.
        Game.Audio.BackgroundMusic.targetVolume = 0f;
        level.LoadLevel(true);
    }

    public void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();

        SetLevel(level);
    }

    void OnDestroy()
    {
        // Clearing the static level stops a later SetLevel with the same level from being caught
        // by the early return.
        level = null;
    }
}
