/*
 * Shows an alert popup and triggers the hurt flash. DoPopup acts only when an instance exists,
 * more than 2 seconds of game time have passed, and ActionCutoff is not cutting off. Each popup is
 * placed at a random x within popupBound and y 190, tilted near upside down, mirrored from the
 * last one, and its MoveCurveAnimation is reset.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class PopupPopulationAlert : MonoBehaviour
{
    public static PopupPopulationAlert instance;

    /// <summary>
    /// Sentinel meaning popupBound has no real range yet; Awake replaces it with -200..200.
    /// </summary>
    public static float defaultPopupBound = -912543;
    public static Bound1D popupBound = new Bound1D(defaultPopupBound, defaultPopupBound);

    [HideInInspector]
    public MoveCurveAnimation popupAnimation;

    public static void DoPopup()
    {
        if (instance && PlayerScript.gameTime > 2f && !ActionCutoff.cuttingOff)
        {
            instance.DoAnimation();
            HurtScreenEffect.DoHurt();
        }
    }

    void Awake()
    {
        instance = this;
        popupAnimation = GetComponent<MoveCurveAnimation>();
        // Registers OnLevelStart so popupBound is reset to -200..200 at each level start.
        PlayerScript.AddOnLevelStart(OnLevelStart);
		if (popupBound.min == defaultPopupBound)
		{
			popupBound = new Bound1D(-200, 200);
		}
    }

    public static void OnLevelStart()
    {
        popupBound = new Bound1D(-200, 200);
    }

    void DoAnimation()
    {
        RectTransform transform_ = (RectTransform)transform.parent;
        Rect r = transform_.rect;

        Vector3 temp = base.transform.localPosition;
        temp.x = popupBound.RandomPoint();
        temp.y = 190;
		// -180 plus up to 30 degrees either way, so the popup hangs upside down at a random tilt.
		base.transform.localEulerAngles = new Vector3(0, 0, -180+Random.Range(-30f, 30f)); 
		base.transform.localPosition = temp;
        // Negating the x scale mirrors each popup relative to the previous one.
        base.transform.SetXScale(-base.transform.localScale.x);
        instance.popupAnimation.ResetPosData();
        instance.popupAnimation.ResetTime();
    }
}
