using UnityEngine;

/// <summary>
/// The credits panel: while shown, its text scrolls up at scrollSpeed and starts over after
/// scrollLength.
/// </summary>
public class Credits : MonoBehaviour
{
    public static Credits instance;

    public GameObject creditsPanel;
    public RectTransform scrollingText;
    public float scrollSpeed = 40;
    public float scrollLength = 2000;

    Vector2 startPos;

    void Awake()
    {
        instance = this;
        if (scrollingText)
        {
            startPos = scrollingText.anchoredPosition;
        }
        creditsPanel.SetActive(false);
    }

    void Update()
    {
        if (!creditsPanel.activeSelf || !scrollingText)
        {
            return;
        }

        // Menus are open while the game is paused, so the scroll runs on real time.
        Vector2 pos = scrollingText.anchoredPosition;
        pos.y += scrollSpeed * Time.unscaledDeltaTime;
        if (pos.y - startPos.y > scrollLength)
        {
            pos.y = startPos.y;
        }
        scrollingText.anchoredPosition = pos;
    }

    /// <summary>
    /// Shows or hides the credits; fromStart puts the text back at its first line.
    /// </summary>
    public static void CreditsState(bool on, bool fromStart)
    {
        if (!instance)
        {
            return;
        }

        instance.creditsPanel.SetActive(on);
        if (on && fromStart && instance.scrollingText)
        {
            instance.scrollingText.anchoredPosition = instance.startPos;
        }
    }
}
