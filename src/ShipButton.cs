/*
 * A button that flips the parent ship's sail direction when the player can pay its cost. It also
 * turns a cog with the ship's x position and describes the next move. ShipController is looked up
 * in Start, so Description returns empty before then.
 */
using Game.Audio;
using UnityEngine;

public class ShipButton : Button
{
    [HideInInspector]
    public bool held;
    [HideInInspector]
    public ShipController shipControl;

    [SerializeField]
    public SpriteRenderer cog1;
    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        held = false;
    }
    public override void Start()
    {
        base.Start();
        shipControl = GetComponentInParent<ShipController>();
        // Sends the initial seekingLeft value to the ship's movement at startup.
        shipControl.shipMovement.SetSailTarget(shipControl.seekingLeft);
    }

    private void LateUpdate()
    {
        // The cog turns 25 degrees per world unit of ship x, with the sign reversed.
        cog1.transform.eulerAngles = new Vector3(0, 0, -shipControl.shipMovement.transform.position.x * 25);
    }

    public override void Clicked()
    {
        base.Clicked();
        // Gold is deducted before the direction flips; too little gold only plays the no-money
        // sound.
        if (PlayerScript.currentGold >= shipControl.cost)
        {
            PlayerScript.currentGold -= shipControl.cost;
            shipControl.seekingLeft = !shipControl.seekingLeft;
            shipControl.shipMovement.SetSailTarget(shipControl.seekingLeft);


            OtherSFX.PlayGameUIButton();
        }
        else
        {
            OtherSFX.PlayNoMoney(transform.position.x);
        }

    }

    public void SetPosition(Vector2 pos)
    {
        Vector3 tempPos = pos;
        tempPos.z = transform.position.z;
        // Height is pinned to the top edge of the main camera's viewport, while x comes from pos.
        tempPos.y = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f)).y;
        transform.position = tempPos;
    }

    public override void OnRelease()
    {
        // A destroyed Unity object compares equal to null, so release after destruction returns
        // early.
        if (this == null)
        {
            return;
        }

        base.OnRelease();
        held = false;
    }

    public override void UnSelected()
    {
        OnRelease();
    }

    public override string Description()
    {
        if (!shipControl)
            return string.Empty;

        // Text names the opposite of the current heading, which is the move a click would make.
        return (shipControl.seekingLeft ? "MOVE RIGHT" : "MOVE LEFT") + "\nCOSTS: " + shipControl.cost;
    }
}
