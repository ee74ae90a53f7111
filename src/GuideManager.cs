/*
 * Runs an in-game guide made of child pages that drop into view one at a time. Start() sets
 * whether the guide opens for a first-time player, indexes the child pages by pageID, and
 * subscribes to camera resizes so the cached camera rectangle stays current. Each frame, Update()
 * moves the current page's normalized position toward 0 (shown) while the guide is open and moves
 * every other page toward 1 (hidden). GuidePage turns that value into a Y position and deactivates
 * pages that are fully hidden. Back, Previous and Next only change currentPage, and the animation
 * follows on the next frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 
/// GuideManager for the guides "levels"
/// 
/// Sets pages into place, find different levels in the game to link them
/// 
/// very fun.
/// 
/// </summary>

public class GuideManager : MonoBehaviour
{
    public const float timeToAppear = 0.5f;
    public const float timeToHide = 0.5f;
    public static GuideManager instance;
    /// <summary>
    /// Keyed by pageID; a duplicate pageID among the children makes Add in Start throw.
    /// </summary>
    private Dictionary<string, GuidePage> availablePages;

    private GuidePage[] pages;
    public GuidePage currentPage;

    public AnimationCurve dropCurve;
    public GameObject clickBlocker;
    public Text backButtonText;

    /// <summary>
    /// Cached world rectangle of the camera, refreshed on resize and read by the three GetY
    /// methods.
    /// </summary>
    private Rect camRect;
    float buttonsStartYPos;
    float logoStartYPos;

    public UnityEvent onFirstTime;
    public UnityEvent onNotFirstTime;
    public BubbleMessage firstTimeMessage;

    [HideInInspector]
    public bool show = false;
    private float buttonsNormalizedShow = 0;

    /// <summary>
    /// Static so it can be registered as a resize callback; it does nothing until Start has set
    /// instance.
    /// </summary>
    public static void OnScreenSizeChange()
    {
        if(instance)
        {
            instance.camRect = CameraScript.instance.thisCamera.WorldRect();
            instance.SetProperPositions();
        }
    }

    void Start()
    {
        bool firstTime = !GameSave.GetMultiplayerTutorialAlreadyPassed();
        bool showFirstTimeMessage = !MultiplayerManager.isActive && firstTime; 
        if (showFirstTimeMessage)
        {
            Show();
            backButtonText.text = "I have defeinetly read the entire " +
                "guide!";
        }
        else
        {
            Hide();
            backButtonText.text = "Back";
        }
       

        availablePages = new Dictionary<string, GuidePage>();
        instance = this;
        pages = GetComponentsInChildren<GuidePage>();
        for (int i = 0; i < pages.Length; i++)
        {
            availablePages.Add(pages[i].pageID, pages[i]);
            pages[i].transform.localPosition = Vector3.zero;
        }

        // The subscription is made after pages is filled, because the callback reaches
        // SetProperPositions, which loops over pages.
        OrthoSize.AddOnPostGameCameraResize(OnScreenSizeChange);
        OnScreenSizeChange();

        
        this.currentPage.gameObject.SetActive(true);


        if (firstTime)
        {
            onFirstTime.Invoke();
            // The key passed here is the GameObject name, so that name must equal the page's
            // pageID.
            SetPage(pages[1].name);
            firstTimeMessage.SendBubbleMessageInstance();
        }
        else
        {
            onNotFirstTime.Invoke();
        }
        SetProperPositions();
    }

    /// <summary>
    /// Sets the pages that aren't the current page below the screen
    /// </summary>
    public void SetProperPositions()
    {
        // Snaps pages straight to their end positions (0 or 1) with no animation.
        var cameraRect = CameraScript.instance.thisCamera.WorldRect();
        for (int i = 0; i < pages.Length; i++)
        {
            if(pages[i] == this.currentPage )
            {
                pages[i].normPos = 0;
            }
            else
            {
                pages[i].normPos = 1;
            }
        }
    }

    /// <summary>
    /// If the current page is the menu, hide the guide, if not go to the menu
    /// </summary>
    public void Back()
    {
        if (currentPage.pageID == "GuideMenu")
        {
            Hide();
            // The tutorial counts as passed only when the guide is closed from the menu page.
            GameSave.MarkMultiplayerTutorialAlreadyPassed();
        }
        else
        {
            this.SetPage("GuideMenu");
        }
    }

    //doesnt need comments
    public void SetPage(string pageID)
    {
        // Throws KeyNotFoundException if no child page has this pageID.
        GuidePage page = availablePages[pageID];
        page.gameObject.SetActive(true);
        this.currentPage = page;
    }

    public float GetYFromNorm(float norm)
    {
        // Norm 0 gives the camera's vertical centre and norm 1 gives 20 units past yMax, after the
        // value is shaped by dropCurve.
        return GameMath.Map(dropCurve.Evaluate(norm), 0, 1, camRect.center.y, camRect.yMax + 20);
    }

    public float GetYButtonsYFromNorm(float norm)
    {
        return GameMath.Map(dropCurve.Evaluate(norm), 0, 1, buttonsStartYPos, camRect.yMin - 5);
    }

    public float GetYLogoYFromNorm(float norm)
    {
        return GameMath.Map(dropCurve.Evaluate(norm), 0, 1, logoStartYPos, camRect.yMax + 5);
    }

    /// <summary>
    /// Sets pages to proper normalized positions for a drop smooth animation
    /// </summary>
    public void Update()
    {
        var camRect = CameraScript.instance.thisCamera.WorldRect();
        for (int i = 0; i < pages.Length; i++)
        {
            if (pages[i] == this.currentPage && show == true)
            {
                // At timeToHide 0.5, a page goes from 1 to 0 in half a second; the GuidePage
                // setter clamps the value to 0..1.
                pages[i].normPos -= Time.deltaTime / timeToHide;
            }
            else
            {
                pages[i].normPos += Time.deltaTime / timeToAppear;
            }
        }

        //buttons
        if (show)
        {
            buttonsNormalizedShow += Time.deltaTime / timeToAppear;
        }
        else
        {
            buttonsNormalizedShow -= Time.deltaTime / timeToHide;
        }
    }


    public void Show()
    {
        this.show = true;
        if (clickBlocker)
        {
            clickBlocker.SetActive(true);
        }
    }

    public void Hide()
    {
        this.show = false;
        if (clickBlocker)
        {
            clickBlocker.SetActive(false);
        }
    }


    public int GetIndexOfPage(GuidePage page)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            if (page == pages[i])
            {
                return i;
            }
        }
        // A page that is not found gets the same index as the first page.
        return 0;
    }

    public int GetCurrentPageIndex()
    {
        return GetIndexOfPage(this.currentPage);
    }

    public void PreviousGuidePage()
    {
        int index = GetCurrentPageIndex();
        index--;
        // Previous from index 1 wraps to the last page, so index 0 is never reached this way. For
        // example, with 5 pages: 1 → 4.
        if (index<=0) {
            this.SetPage(pages[pages.Length-1].name);
        }
        else
        {
            SetPage(pages[index].name);

        }
    }

    public void NextGuidePage()
    {
        int index = GetCurrentPageIndex();
        index++;

        if (index >= pages.Length)
        {
            // Next wraps to index 1, not 0, matching PreviousGuidePage. For example, with 5 pages:
            // 4 → 1.
            this.SetPage(pages[1].name);
        }
        else
        {
            SetPage(pages[index].name);

        }
    }
}
