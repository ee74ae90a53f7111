/*
 * Shows a book of level pages that slide vertically in and out of view. Each page has a normalized
 * position, 0 on screen and 1 hidden. While show is true, Update moves the current page toward 0
 * and every other page toward 1, and moves the buttons and logo the opposite way through
 * buttonsNormalizedShow. Start reads the static loadWorldAfterLevel and levelToLoad once and then
 * empties them. They choose whether the book opens on a world unlock animation, on a requested
 * level's page, or on the last played level's page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Audio;
using UnityEngine;

public class LevelSelectionBook : MonoBehaviour
{
    [HideInInspector] public bool show;
    public const float timeToAppear = .5f, timeToHide = .5f;
    public static LevelSelectionBook instance;
    public static string loadWorldAfterLevel;
    public static string levelToLoad;

    /// <summary>
    /// Keyed by pageID; Start throws on duplicate IDs because Dictionary.Add rejects them.
    /// </summary>
    Dictionary<string, LevelSelectionPage> availablePages;
    private LevelSelectionPage[] pages;
    public LevelSelectionPage currentPage;
    public GameObject levelSelectionPage;
    public GameObject hideButtons;
    public GameObject hideLogo;
    /// <summary>
    /// The camera's world rect, cached here and refreshed on resize; the GetY helpers read it.
    /// </summary>
    Rect camRect;
    float buttonsStartYPos, logoStartYPos, buttonsNormalizedShow;
    public AnimationCurve dropCurve;

    public static void OnScreenSizeChange()
    {
        if (instance)
        {
            instance.camRect = CameraScript.instance.thisCamera.WorldRect();
            instance.SetProperPositions();
        }
    }

    void Start()
    {
        show = false;
        availablePages = new Dictionary<string, LevelSelectionPage>();
        instance = this;
        pages = GetComponentsInChildren<LevelSelectionPage>();
        foreach (LevelSelectionPage page in pages)
        {
            availablePages.Add(page.pageID, page);
            page.transform.localPosition = Vector3.zero;
        }
        OrthoSize.AddOnPostGameCameraResize(OnScreenSizeChange);
        // Must run before anything reads camRect: it fills camRect, then places the pages through
        // the normPos setter, which calls GetYFromNorm.
        OnScreenSizeChange();
        if (hideButtons)
        {
            buttonsStartYPos = hideButtons.transform.position.y;
        }
        if (hideLogo)
        {
            logoStartYPos = hideLogo.transform.position.y;
        }
        currentPage.gameObject.SetActive(true);
        MapPerson.mapVisited = true;
        if(loadWorldAfterLevel != null && loadWorldAfterLevel != string.Empty)
        {
            // The book opens at once with pages snapped into place, then the unlock animation
            // plays on the lock of the world holding the level after the one just finished.
            show = true;
            SetProperPositions();
            string levelForBackground = LevelManager.GetLevel(loadWorldAfterLevel).nextLevel;
            LevelSelectionWorldButton nextWorldUnlock = GetWorldButtonWithLevel(levelForBackground);
            Debug.Log(nextWorldUnlock);
            if (nextWorldUnlock)
            {
                WorldUnlockAnimation.StartUnlock(nextWorldUnlock.worldLock.transform);
            }
            Debug.Log(levelForBackground);
            // Emptied so the unlock plays only once.
            loadWorldAfterLevel = string.Empty;
        }
        else
        {
            // mapVisited is set just above, so this branch always selects the last played level's
            // page first; a pending levelToLoad then overrides it.
            if (MapPerson.mapVisited)//get level from last level played and go to that page
            {
                string levelToSwitchTo = GameSave.GetLastPlayedLevel();
                SetPageWithLevel(levelToSwitchTo);
            }
            if(levelToLoad != null && levelToLoad != string.Empty)
            {
                show = true;
                SetPageWithLevel(levelToLoad);
                SetProperPositions();
                levelToLoad = string.Empty;
            }
        }

    }

    public void SetProperPositions()
    {
        Rect worldRect = CameraScript.instance.thisCamera.WorldRect();
        for (int i = 0; i < pages.Length; i++)
        {
            // Snaps without animation: the current page goes on screen, and the others are hidden
            // and deactivated by the setter.
            if (pages[i] == currentPage)
            {
                pages[i].normPos = 0;
            }
            else
            {
                pages[i].normPos = 1;
            }
        }
    }

    public void Back()
    {
        // On the main page, Back closes the book; on any other page, it returns to the main page.
        if (currentPage.pageID == "MainPage")
        {
            Hide();
        }
        else
        {
            SetPage("MainPage");
        }
    }

    public void SetPage(string pageID)
    {
        // Throws KeyNotFoundException for an unknown ID. The previous page stays active until
        // Update slides it to 1.
        LevelSelectionPage pageFound = availablePages[pageID];
        pageFound.gameObject.SetActive(true);
        currentPage = pageFound;
    }
    public void SetPageWithLevel(string lvlName)
    {
        LevelSelectionPage[] pages = GetComponentsInChildren<LevelSelectionPage>(true);
        for (int i = 0; i < pages.Length; i++)
        {
            for (int j = 0; j < pages[i].levels.Count; j++)
            {
                // Matches by prefix, so "Level1" also matches "Level10". The break leaves only the
                // inner loop, so when several pages match, the last one ends up current. j is
                // valid for the selector too, because each page hands its own levels list to its
                // selector.
                if (pages[i].levels[j].StartsWith(lvlName))
                {
                    SetPage(pages[i].pageID);
                    LevelSelectionLevelSelector selector = pages[i].GetComponentInChildren<LevelSelectionLevelSelector>(true);
                    if (selector)
                        selector.SetLevel(j);
                    break;
                }
            }
        }
    }
    public LevelSelectionWorldButton GetWorldButtonWithLevel(string lvlName)
    {
        Debug.Log(lvlName);
        LevelSelectionPage[] pages = GetComponentsInChildren<LevelSelectionPage>(true);
        for (int i = 0; i < pages.Length; i++)
        {
            for (int j = 0; j < pages[i].levels.Count; j++)
            {
                // Unlike SetPageWithLevel, this returns the first matching page's button, or null
                // if nothing matches.
                if (pages[i].levels[j].StartsWith(lvlName))
                {
                    return pages[i].belongingButton;
                }
            }
        }
        return null;
    }

    public float GetYFromNorm(float norm)
    {
        // The curve output is passed to Map with endpoints at the camera's vertical center and 20
        // units above its top.
        return GameMath.Map(dropCurve.Evaluate(norm), 0, 1, camRect.center.y, camRect.yMax + 20);
    }
    public float GetYButtonsYFromNorm(float norm)
    {
        // Buttons use their starting height and 5 units below the camera's bottom; the logo below
        // uses its starting height and 5 units above the top.
        return GameMath.Map(dropCurve.Evaluate(norm), 0, 1, buttonsStartYPos, camRect.yMin - 5);
    }
    public float GetYLogoYFromNorm(float norm)
    {
        return GameMath.Map(dropCurve.Evaluate(norm), 0, 1, logoStartYPos, camRect.yMax + 5);
    }

    public void Update()
    {
        Rect worldRect = CameraScript.instance.thisCamera.WorldRect();
        for (int i = 0; i < pages.Length; i++)
        {
            if (pages[i] == currentPage && show)
            {
                // timeToAppear drives both directions. Example: with 0.5 at 60 frames per second,
                // each frame moves 1/30, so a full slide takes half a second; the setter clamps
                // the value to 0..1.
                pages[i].normPos -= Time.deltaTime / timeToAppear;
            }
            else
            {
                pages[i].normPos += Time.deltaTime / timeToAppear;
            }
        }

        // The buttons and logo move away as the book shows, reaching their far positions when
        // buttonsNormalizedShow hits 1.
        if (show)
        {
            buttonsNormalizedShow += Time.deltaTime / timeToAppear;
        }
        else
        {
            buttonsNormalizedShow -= Time.deltaTime / timeToAppear;
        }
        buttonsNormalizedShow = Mathf.Clamp01(buttonsNormalizedShow);
        hideButtons.transform.SetY(GetYButtonsYFromNorm(buttonsNormalizedShow));
        hideLogo.transform.SetY(GetYLogoYFromNorm(buttonsNormalizedShow));
    }

    public void Show()
    {
        show = true;
    }
    public void Hide()
    {
        show = false;
    }
}
