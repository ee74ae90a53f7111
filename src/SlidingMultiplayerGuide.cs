/*
 * Shows a horizontally sliding multiplayer guide. Start records its x, builds a selector object
 * with fireflies sized 6.44 by 1.4, and selects the initial page. It then uses the save and
 * MultiplayerManager to decide whether to open the guide with a first-time message. Update eases
 * the strip so the current page sits at its origin, and SetPage moves the selector onto that
 * page's button.
 */
using UnityEngine;





using UnityEngine.UI;



public class SlidingMultiplayerGuide : MonoBehaviour
{
    public static bool guideEnabled = false;



    public static float xPos;



    public SlidingMultiplayerGuidePage currentGuidePage;

    public RectTransform titlesRect;



    [HideInInspector]
    public FireFlyController.FireFlyScript[] fireFlies;

    public GameObject fireFly;



    public Text backButtonText;



    public BubbleMessage firstTimeMessage;



    [HideInInspector]
    public GameObject selector;



	void Start ()
    {
        xPos = transform.position.x;



        selector = new GameObject("slector");



        fireFlies = FireFlyController.CreateFireFlies(fireFly, selector);

        for (int i = 0; i < fireFlies.Length; i++)
        {
            fireFlies[i].width = 6.44f;
            fireFlies[i].height = 1.4f;
        }



        SetPage(currentGuidePage);



        // True when the save reports the multiplayer tutorial as not yet passed.
        bool tutorialWasFinished = !GameSave.GetMultiplayerTutorialAlreadyPassed();
        bool firstTimeForPlayer = !MultiplayerManager.isActive && tutorialWasFinished;



        if (firstTimeForPlayer)
        {
            SetGuide(true);
            backButtonText.text = "Lets go!";

            firstTimeMessage.SendBubbleMessageInstance();
        }
        else
        {
            SetGuide(false);
        }
	}
	
	void Update ()
    {
        float desiredPos = -currentGuidePage.transform.localPosition.x;

        // Eases toward the target by 6 times deltaTime of the gap: a 0.02 s frame covers 12% of
        // the remaining distance.
        float localPos = Mathf.Lerp(transform.localPosition.x, desiredPos, Time.deltaTime * 6);



        transform.SetLocalX(localPos);

        titlesRect.SetLocalX(localPos);
	}



    public void SetPage(SlidingMultiplayerGuidePage guidePage)
    {
        currentGuidePage = guidePage;

        selector.transform.position = guidePage.selectionButton.transform.position;
    }



    public void SetGuide(bool guide)
    {
        guideEnabled = guide;

        // Closing the guide records the tutorial as passed in the save.
        if (!guide)
            GameSave.MarkMultiplayerTutorialAlreadyPassed();
    }
}



public class SlidingMultiplayerGuidePage : MonoBehaviour
{
	public Button selectionButton;
}
