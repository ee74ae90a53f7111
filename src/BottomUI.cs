/*
 * Slides the bottom UI panel between y 0 (shown) and hiddenPos (hidden), and copies its current y
 * into MiniMapBounds.offset so the minimap bounds shift with it. HideUIFor sets a shared hide
 * deadline in unscaled time.
 */
using UnityEngine;

public class BottomUI : MonoBehaviour {

    public static BottomUI instance;

    public float movementTime = 2;
    public float hiddenPos = -100;
    float normalizedVisiblity;

    public static float hideUITill;

    public static void HideUIFor(float seconds)
    {
        // The deadline can only be extended: if hidden until 10, a call at time 5 for 3 seconds
        // gives 8 and is ignored.
        float intendedVal = seconds+Time.unscaledTime;
        if (intendedVal > hideUITill)
        {
            hideUITill = intendedVal;
        }
    }

	void Awake()
	{
        instance = this;
        hideUITill = -5000;
    }

	// Update is called once per frame
	void Update () {
        MiniMapCamera.ReclaculateCameraSize(false);
        RectTransform rectTransform = (RectTransform)transform;
		Vector2 anchoredPos = rectTransform.anchoredPosition;
        // The panel eases toward its target each frame; with hiddenPos -100, movementTime 2 and a
        // 0.016 s frame it covers 80% of the remaining gap.
        anchoredPos.y = Mathf.Lerp(anchoredPos.y, Time.unscaledTime > hideUITill ? 0 : hiddenPos, Mathf.Abs(hiddenPos)/movementTime*Time.deltaTime);
        MiniMapBounds.offset = anchoredPos.y;
        rectTransform.anchoredPosition = anchoredPos;
    }
}
