/*
 * Acts as a proxy button: its click selects another BasicButton through UnitControl, if one is
 * assigned.
 */
using UnityEngine;

public class ShadowButton : BasicButton
{
	public BasicButton shadowedButton;
	public override void Clicked()
	{
		base.Clicked();
		if(shadowedButton)
			UnitControl.instance.SelectButton(shadowedButton);
	}
}
