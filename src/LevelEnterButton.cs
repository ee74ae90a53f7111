/*
 * Map button for one level. On Start it shows a locked sprite and turns non-interactable if the
 * level is not unlocked, otherwise it shows a sprite for its 0 to 3 earned stars. Every button's
 * Awake zeroes the static star totals, then each Start adds 3 to the maximum and its own stars to
 * the total, so the totals rely on all Awakes running before any Start. Releasing the button
 * selects its level in LevelWindow, and a button whose next level is still locked or is the
 * default level selects itself at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEnterButton : Button {
    public string levelToLoad;
    public string displayedLevelName;
    public static int totalNumberOfStars;
    public static int maxNumberOfStars;
    [HideInInspector] public string levelDescription;
    public Sprite lockedSprite, noStarSprite, oneStarSprite, twoStarSprite, threeStarSprite;

    [HideInInspector] public SpriteRenderer spriteRend;
	[HideInInspector] public LevelManager.Level level;

	public override void Awake()
	{
		base.Awake();
		level = LevelManager.GetLevel(levelToLoad);
		displayedLevelName = displayedLevelName.ToUpper(); 
		spriteRend = GetComponent<SpriteRenderer>();
        totalNumberOfStars = 0;
        maxNumberOfStars = 0;
	}

    public override void Start()
    {
        base.Start();
        alphaOnNonInteractable = false;
        // This is added before the lock check, so locked levels still count toward the maximum;
        // for example, five buttons give 15.
        maxNumberOfStars += 3;

        if(!level.Unlocked())
        {
            SetIntractable(false);
            SetNumberOfStars(-1);
            return;
        }

        int starCount = 0;

        if (level.star1)
            starCount++;
        if (level.star2)
            starCount++;
        if (level.star3)
            starCount++;

        // Only unlocked levels reach here, so locked levels add nothing to the earned total.
        totalNumberOfStars += starCount;

        SetNumberOfStars(starCount);

        var nextLevel = LevelManager.GetLevel(level.nextLevel);
        // Marks the furthest reachable level: its next level is locked or resolves to the default
        // level, so this button opens its window at Start.
        if (!nextLevel.Unlocked() || nextLevel == LevelManager.defaultLevel)
            OnRelease();
    }

    public override void OnRelease()
    {
        base.OnRelease();
		LevelWindow.SetLevel(level);
    }

    /// <summary>
    /// -1 shows the locked sprite, and values outside -1 to 3 leave the sprites unchanged.
    /// </summary>
    public void SetNumberOfStars(int numOfStars)
    {
        if (numOfStars == -1)
            SetAllSprite(lockedSprite);
        else if (numOfStars == 0)
            SetAllSprite(noStarSprite);
        else if (numOfStars == 1)
            SetAllSprite(oneStarSprite);
        else if (numOfStars == 2)
            SetAllSprite(twoStarSprite);
        else if (numOfStars == 3)
            SetAllSprite(threeStarSprite);
    }
}
