/*
 * Lets the player skip a cinematic by holding the left mouse button until the attached Image
 * fills. When it fills, it asks PlayerScript for the end screen, disables itself and kills the
 * dialogue.
 */
using UnityEngine;
using UnityEngine.UI;
public class CinematicSkipper : MonoBehaviour
{
	const float holdTimeToSkip = 2f;
	public static CinematicSkipper instance;
	private float along;
	private Image image;
	private Text text;
	public static bool skippingAllowed;
	/// <summary>
	/// Does nothing until Awake has set instance; after that it stores the flag and shows or hides
	/// this object to match.
	/// </summary>
	public static void SetSkippingAllowed(bool skippingAllowed)
	{
		if (instance)
		{
			CinematicSkipper.skippingAllowed = skippingAllowed;
			instance.gameObject.SetActive(skippingAllowed);
		}
	}
	void Awake()
	{
		instance = this;
	}
	void Start()
	{
		image = GetComponent<Image>();
		text = GetComponentInChildren<Text>();
	}
	void Update()
	{
		if (skippingAllowed)
		{
			bool upDateWithMaxSpeed = Input.GetKey(KeyCode.Mouse0);
			float maxTime = upDateWithMaxSpeed ? holdTimeToSkip : holdTimeToSkip / 3f;
			text.SetAlpha(upDateWithMaxSpeed ? 1f : 0.4f);
			// Unscaled time keeps the bar moving even when timeScale changes. Holding fills it
			// from 0 to 1 in 2 s, and releasing drains it three times faster, so a full bar
			// empties in about 0.67 s.
			along = Mathf.MoveTowards(along, upDateWithMaxSpeed ? 1 : 0, Time.unscaledDeltaTime / maxTime);
			image.fillAmount = along;
			if (along > 0.9999f && PlayerScript.instance != null)
			{
				PlayerScript.instance.RequestEndScreen();
				enabled = false;
				image.fillAmount = 0;
				DialogueSystem.KillDialogue();
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
