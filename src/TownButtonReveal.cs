/*
 * A toggle button that slides its child buttons out from its centre and back. Clicking it sets a
 * hide timer. The timer counts down only while the mouse is more than 4.5 units away, and the
 * children stay revealed while it is above 0.1.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class TownButtonReveal : Button
{
	public partial class ChildButton
	{
		public GameObject button;
		public Vector3 localPos;

		public float showAlong
		{
			set
			{
				// At 0 the child sits at the parent's origin, and at 1 it is back at its position
				// from Start.
				Vector3 localPosition = Vector2.Lerp(Vector2.zero, localPos, value);
				localPosition.z = 0.1f;
				button.transform.localPosition = localPosition;
			}
		}
	}

	public GameObject buttonsParent;
	private List<ChildButton> childButtons;
	private float timeToHide;
	private float normReveal;

	public override void Start()
	{
		base.Start();
		Button[] buttons = buttonsParent.GetComponentInImmediateChildren<Button>();
		childButtons = new List<ChildButton>();
		for (int i = 0; i < buttons.Length; i++)
		{
			ChildButton childButton = new ChildButton();
			childButton.button = buttons[i].gameObject;
			// The starting local position becomes the child's fully revealed target.
			childButton.localPos = childButton.button.transform.localPosition;
			childButtons.Add(childButton);
		}
	}

	private void Update()
	{
		if (Vector2.Distance(UnitControl.mousePos, transform.position) > 4.5f)
		{
			timeToHide -= Time.deltaTime;
		}
		// Moves 4 units per second, so a full reveal or hide takes 0.25 seconds.
		normReveal += ((timeToHide > 0.1f) ? Time.deltaTime : (0f - Time.deltaTime)) * 4f;
		normReveal = Mathf.Clamp01(normReveal);
		for (int i = 0; i < childButtons.Count; i++)
		{
			childButtons[i].showAlong = normReveal;
		}
	}

	public override void Clicked()
	{
		base.Clicked();
		UpdateTimeToHide();
	}

	private void UpdateTimeToHide()
	{
		// A click while open forces a hide. A click while closed opens the panel for 5 seconds of
		// mouse-away time.
		if (timeToHide > 0f)
		{
			timeToHide = -1f;
		}
		else
		{
			timeToHide = 5f;
		}
	}
}
