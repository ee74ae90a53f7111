/*
 * Registers a singleton dialogue canvas and gives its text, speaker name and speaker image to
 * DialogueSystem's static fields. SetActive shows or hides the canvas and its children.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogueCanvas : MonoBehaviour
{
	public static DialogueCanvas instance;
	public Text text;
	public Text speakerName;
	public Image speakerImage;
	public static void SetActive(bool active)
	{
		if (instance)
		{
			instance.transform.SetChildrenState(active);
			instance.gameObject.SetActive(active);
		}
	}
	private void Awake()
	{
		// This runs in Awake, so DialogueSystem has its display targets before any Start code can
		// begin a dialogue.
		instance = this;
		DialogueSystem.textDisplay = text;
		DialogueSystem.whoSpeaks = speakerName;
		DialogueSystem.imageDisplay = speakerImage;
	}
}
