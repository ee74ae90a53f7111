/*
 * A house whose sprite sinks into the ground as it loses health. At full health it sits at ground
 * level; at zero it is lowered by the collider height minus half a unit. The y is snapped to 1/16
 * steps and only written when it changes.
 */
using UnityEngine;

public class HayPile : HouseHealth {

	float previousY;
	// Use this for initialization
	public override void Start ()
    {
        base.Start();
        boxColl = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        float yLerp = GroundSpriteCreator.groundYPosition + Mathf.Lerp(-boxColl.size.y + 0.5f, 0, NormalisedHealth());
        yLerp -= (yLerp % (1.0f/16.0f));
        if (previousY != yLerp)
        {
            previousY = yLerp;
            transform.SetY(previousY);
        }
    }
}
