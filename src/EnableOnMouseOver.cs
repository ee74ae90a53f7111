/*
 * Button that shows toEnable only while the pointer is over it and hides it otherwise.
 */
using UnityEngine;

public class EnableOnMouseOver : Button
{
    public GameObject toEnable;

    public override void MouseOver(bool mousingOver)
    {
        base.MouseOver(mousingOver);
        toEnable.SetActive(mousingOver);
    }
}
