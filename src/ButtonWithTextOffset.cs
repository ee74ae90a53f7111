/*
 * Button that nudges the optional toOffset object down by 0.125 units while it is clicked. It
 * restores the object in OnRelease, Released and UnSelected. The rest position is read once in
 * Awake, so moving toOffset elsewhere later would make every restore return it to the old spot.
 * Every step is skipped when no toOffset is assigned.
 */
using UnityEngine;

public class ButtonWithTextOffset : Button
{
    public GameObject toOffset;
    Vector3 originalOffset;

    public ButtonWithTextOffset() : base()
    {
        // The offset is set in the constructor, before Awake runs.
        clickOffset = new Vector2(0, -0.125f);
    }

    public override void Awake()
    {
        base.Awake();
        if (toOffset)
            originalOffset = toOffset.transform.localPosition;
    }

    public override void Clicked()
    {
        base.Clicked();
        if (toOffset)
            toOffset.transform.localPosition = originalOffset + (Vector3)clickOffset;
    }

    public override void OnRelease()
    {
        base.OnRelease();
        if (toOffset)
            toOffset.transform.localPosition = originalOffset;
    }

    public override void Released()
    {
        base.Released();
        if (toOffset)
            toOffset.transform.localPosition = originalOffset;
    }

    public override void UnSelected()
    {
        base.UnSelected();
        if (toOffset)
            toOffset.transform.localPosition = originalOffset;
    }
}
