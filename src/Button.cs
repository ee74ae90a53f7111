/*
 * Implements a sprite-swapping GUI button with a floating text label. Awake spawns an outlined
 * text prefab at offset from the button and parents it to the button; the input hooks then switch
 * between the unselected, selected and mouseOver sprites. The label shows Description() and
 * normally appears only on hover, unless alwaysOnText is set. While a pre-game screen exists the
 * label is shown if showInPregameScreen is set, and the pre-game release callback returns it to
 * normal. SetIntractable toggles the collider, fades the sprite and cascades to child buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Button : BasicButton
{
	
	[SerializeField]
	public Sprite unselected;
	[SerializeField]
	public Sprite selected;
	[SerializeField]
	public Sprite mouseOver;

	[SerializeField]
	public Vector3 offset = new Vector3(0,1.5f);

	[SerializeField]
	public bool showInPregameScreen = true;

	const float textZPos = -4;
	[SerializeField]
	public bool alwaysOnText;
	[HideInInspector]
	public Text text;

	[HideInInspector]
	public SpriteRenderer spritRend;

	[HideInInspector]
	public bool intractable;

	[HideInInspector]
	public bool alphaOnNonInteractable = true;

	public override void Awake()
	{
		base.Awake();

		alphaOnNonInteractable = true;
		spritRend = GetComponent<SpriteRenderer>();

		GameObject textObject = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/TextHolderWithOutline"), 
			transform.position + offset, 
			Quaternion.identity);

		textObject.transform.SetParent(transform);

		// The label gets a fixed world z whatever the button's own depth is.
		textObject.transform.SetZ(textZPos);

		text = textObject.GetComponentInChildren<Text>();
		// The label starts hidden unless it is always on.
		text.gameObject.SetActive(alwaysOnText);


	}

	public virtual void Start()
	{
		
		if (text)
			text.text = Description();
		
		StartCoroutine(LateStart());
		// Registers with the pre-game screen so the label is reset when that screen is released.
		PreGameScreen.AddOnRelease(OnPreGameScreenEnd);
    }

	/// <summary>
	/// Waits for the end of two frames before checking for a pre-game screen, so this update runs
	/// after the Start calls of the first frame.
	/// </summary>
	IEnumerator LateStart()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (PreGameScreen.instance)
		{
			
			text.gameObject.SetActive(showInPregameScreen || alwaysOnText);
			text.text = Description();
		}

	}

	public virtual void OnPreGameScreenEnd()
	{
		text.gameObject.SetActive(alwaysOnText);
		text.text = Description();
	}

	public override void Clicked()
	{
		base.Clicked();

		if (spritRend)
		{
			SetSprite(selected);
		}
	}

	public override void MouseOver(bool mousingOver)
	{
		base.MouseOver(mousingOver);
		if (spritRend != null)
		{
			SetSprite((mousingOver) ? mouseOver : unselected);
		}

		if (text != null)
		{
			// With alwaysOnText set, hovering only refreshes the text and never hides it.
			if(!alwaysOnText)
				text.gameObject.SetActive(mousingOver);

			text.text = Description();
		}
	}

	public override void UnSelected()
	{
		base.UnSelected();
		if (spritRend)
		{
			SetSprite(unselected);
		}

	}

	public override void OnRelease()
	{
		base.OnRelease();

		// Subclasses choose the clip by overriding SoundToPlay; the base version returns null.
		SoundEffects.Play(SoundToPlay(), true,1f);
	}
	public virtual AudioClip SoundToPlay()
	{
		return null;
	}

	public virtual string Description()
	{
		return string.Empty;
	}
	/// <summary>
	/// Setting this to false disables the collider, so the button stops receiving clicks.
	/// </summary>
	public virtual void SetIntractable(bool intractable)
    {
		this.intractable = intractable;
		if(collider2D)
		{
			collider2D.enabled = intractable;
		}
		if (alphaOnNonInteractable && spritRend)
		{
			Color color = spritRend.color;
			// A non-interactable button is drawn at 40% opacity. Awake forces
			// alphaOnNonInteractable to true, so only a later change can turn this off.
			color.a = (intractable) ? 1 : .4f;
			spritRend.color = color;
		}


		// GetComponentsInChildren also returns this object's own Button, which the check below
		// skips.
		Button[] childrenButtons = GetComponentsInChildren<Button>();
		for (int i = 0; i < childrenButtons.Length; i++)
		{
			if (childrenButtons[i].gameObject != gameObject)
			{
				childrenButtons[i].SetIntractable(intractable);
			}


		}
	}

	/// <summary>
	/// Turns interaction on, because it passes true.
	/// </summary>
	public virtual void MakeIntractable()
    {
		SetIntractable(true);
    }
	
	/// <summary>
	/// Uses one sprite for every state and shows it at once, so later hover and click changes no
	/// longer alter the look.
	/// </summary>
	public virtual void SetAllSprite(Sprite sprite)
	{
		SetSprite(sprite);
		unselected = sprite;
		selected = sprite;
		mouseOver = sprite;
	}
	public virtual void SetSprite(Sprite sprite)
	{
		spritRend.sprite = sprite;
	}
}
