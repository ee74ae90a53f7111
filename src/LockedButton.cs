/*
 * Button that, after base release handling, plays the no-money sound and floats a grey "LOCKED!"
 * text one unit above itself.
 */
using UnityEngine;

public class LockedButton : Button
{
    public override void OnRelease()
    {
        base.OnRelease();
        Game.Audio.OtherSFX.PlayNoMoney(this.transform.position.x);
        PopupText.AddMovingText("LOCKED!", this.transform.position + Vector3.up * 1.0f, Vector3.up / 2, 5.0f, Color.grey);
    }
}
