using UnityEngine;

/// <summary>
/// The speech bubbles that show which player asked to skip the level roll. A shown bubble grows in
/// over growTime; hiding shrinks both away (or removes them at once).
/// </summary>
public class SkipBubbleManager : MonoBehaviour
{
    public static SkipBubbleManager instance;

    public Transform leftBubble;
    public Transform rightBubble;
    public float growTime = 0.2f;

    float leftScale, rightScale;
    float leftTarget, rightTarget;

    void Awake()
    {
        instance = this;
        SetScales();
    }

    void Update()
    {
        // Bubbles animate on real time so they also work in menus.
        float step = Time.unscaledDeltaTime / growTime;
        leftScale = Mathf.MoveTowards(leftScale, leftTarget, step);
        rightScale = Mathf.MoveTowards(rightScale, rightTarget, step);
        SetScales();
    }

    void SetScales()
    {
        if (leftBubble)
        {
            leftBubble.localScale = Vector3.one * leftScale;
            leftBubble.gameObject.SetActive(leftScale > 0);
        }
        if (rightBubble)
        {
            rightBubble.localScale = Vector3.one * rightScale;
            rightBubble.gameObject.SetActive(rightScale > 0);
        }
    }

    public static void ShowBubble(bool rightPlayerRequested)
    {
        if (!instance)
        {
            return;
        }
        if (rightPlayerRequested)
        {
            instance.rightTarget = 1;
        }
        else
        {
            instance.leftTarget = 1;
        }
    }

    public static void HideBubbles()
    {
        if (!instance)
        {
            return;
        }
        instance.leftTarget = 0;
        instance.rightTarget = 0;
    }

    public static void InstantHideBubbles()
    {
        if (!instance)
        {
            return;
        }
        HideBubbles();
        instance.leftScale = 0;
        instance.rightScale = 0;
        instance.SetScales();
    }
}
