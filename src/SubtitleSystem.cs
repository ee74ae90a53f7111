/*
 * Shows a subtitle line with a talker portrait. Awake registers the single instance and hides it;
 * the static SetSubtitles forwards to it, doing nothing if none registered. SetSubtitle shows the
 * panel, starts the text typing, places the portrait on the left or right, and sets a hide time
 * that Update checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubtitleSystem : MonoBehaviour
{
    [System.Serializable]
    public class SubtitleBit
    {
        public string text;
        public Sprite image;
        public float subtitleDuration = 9;
        public bool imageOnLeft = true;
    }

    public static SubtitleSystem instance;

    [HideInInspector]
    public TextTyper textTyper;

    public static void SetSubtitles(SubtitleBit subtitleBit)
    {
        if(!instance)
        {
            return;
        }
        instance.SetSubtitle(subtitleBit);
    }

    void Awake()
    {
        textTyper = GetComponentInChildren<TextTyper>();
        // Starting hidden also stops Update until a subtitle reactivates the object.
        gameObject.SetActive(false);

        instance = this;
    }

    void Start ()
    {
		
	}

    /// <summary>
    /// Extra seconds the panel stays up after typing ends.
    /// </summary>
    public const float timeAfterSubtitle = 2;

    [HideInInspector]
    public SubtitleBit subtitleBit;

    [HideInInspector]
    public float timeForSubtitlesToDissapear;

    private void Update()
    {
        if(timeForSubtitlesToDissapear < Time.time)
        {
            gameObject.SetActive(false);
        }
    }

    [SerializeField]
    public Image talkerPortrait;

    void SetSubtitle(SubtitleBit subtitleBit)
    {
        // Logs "none" if the subtitle has no image assigned.
        Debug.Log("Image: " + (subtitleBit.image ? subtitleBit.image.name : "none") + ", is on the left? " + subtitleBit.imageOnLeft.ToString());

        gameObject.SetActive(true);

        // With the default duration of 9 the panel hides 11 seconds after it appears.
        timeForSubtitlesToDissapear = Time.time + subtitleBit.subtitleDuration + timeAfterSubtitle;

        textTyper.SetNewText(subtitleBit.text);

        // The typing time is set to the subtitle duration.
        textTyper.length = subtitleBit.subtitleDuration;

        this.subtitleBit = subtitleBit;


        // Both horizontal anchors go to 0 or 1, pinning the portrait to the left or right edge.
        talkerPortrait.rectTransform.anchorMax = new Vector2(subtitleBit.imageOnLeft ? 0 : 1, talkerPortrait.rectTransform.anchorMax.y);
        talkerPortrait.rectTransform.anchorMin = new Vector2(subtitleBit.imageOnLeft ? 0 : 1, talkerPortrait.rectTransform.anchorMin.y);

        var pos = talkerPortrait.rectTransform.anchoredPosition;
        // The offset keeps its size but its sign follows the side: 40 or -40 becomes -40 on the
        // left and 40 on the right.
        pos.x = Mathf.Abs(pos.x);
        if(subtitleBit.imageOnLeft)
        {
            pos.x = -pos.x;
        }

        talkerPortrait.rectTransform.anchoredPosition = pos;

        // SetXFlip is called with true when the portrait sits on the right.
        talkerPortrait.rectTransform.SetXFlip(!subtitleBit.imageOnLeft);

        talkerPortrait.sprite = subtitleBit.image;
    }
}
