/*
 * A draggable button that sets the ship's target. Its track is centred on the ship's lakeBounds
 * and matches their width. While held, FixedUpdate follows the mouse minus the grab offset, clamps
 * to the track, turns the two cogs opposite ways and writes the slider x to
 * ShipMovement.targetPos. It releases itself when the game screen is not selected.
 */
using UnityEngine;

public class ShipSlider : Button
{
    [HideInInspector]
    public bool held;

    [HideInInspector]
    public Bound1D trackBound;
    [HideInInspector]
    public ShipController shipControl;

    [SerializeField]
    public SpriteRenderer sliderTrack;
    [SerializeField]
    public SpriteRenderer cog1, cog2;

    public override void Awake()
    {
        base.Awake();
        held = false;
    }

    public override void Start()
    {
        base.Start();
        // lakeBounds are read here, so they must already be set by ShipMovement.Start.
        shipControl = GetComponentInParent<ShipController>();

        Bound1D lakeBoundary = shipControl.shipMovement.lakeBounds;
        sliderTrack.transform.SetX(lakeBoundary.center);
        sliderTrack.size = new Vector2(lakeBoundary.width, sliderTrack.size.y);

        trackBound = sliderTrack.GetBound1D();

        // The ship starts by heading to wherever the slider sits.
        shipControl.shipMovement.targetPos = transform.position.x;
    }

    private void FixedUpdate()
    {
        if (held)
        {
            Vector3 pos = transform.position;

            var oldX = pos.x;
            pos.x = UnitControl.mousePos.x; pos.x -= clickOffset.x; //Facke ctach with clickoffset - there should be better way to do this but oh well.

            // Keeps the slider, and so the ship's target, inside the track bound.
            pos.x = trackBound.ClampInBound(pos.x);

            // Cogs turn 35 degrees per unit moved. A 0.1 move right turns cog1 -3.5 and cog2 +3.5
            // degrees.
            Vector3 cog1Amount = new Vector3(0, 0, pos.x - oldX) * -35;
            cog1.transform.Rotate(cog1Amount);
            cog1Amount.z = -cog1Amount.z;
            cog2.transform.Rotate(cog1Amount);

            transform.position = pos;
            shipControl.shipMovement.targetPos = pos.x;
        }
        else if (!RelativeMousePosSystem.IsGameScreenSelected)
            OnRelease();
    }

    public override void Clicked()
    {
        base.Clicked();

        Vector2 mouse = UnitControl.mousePos; ;
        // Storing the grab offset stops the slider from jumping its centre to the cursor on click.
        clickOffset = mouse - (Vector2)transform.position; //Facke ctach with clickoffset - there should be better way to do this but oh well.

        held = true;
    }
    public void SetPosition(Vector2 pos)
    {
        Vector3 pos3 = pos;
        pos3.z = transform.position.z;

        // Keeps x and z but sets y to the top edge of the main camera's view.
        pos3.y = Camera.main.ViewportToWorldPoint(new Vector2(1, 1)).y;

        transform.position = pos3;
    }

    public override void OnRelease()
    {
        // Unity's null comparison is true for a destroyed component, so a release after
        // destruction does nothing.
        if (this == null)
            return;

        base.OnRelease();
        held = false;
    }

    public override void UnSelected()
    {
        OnRelease();
    }
    public override AudioClip SoundToPlay()
    {
        // Null means the slider plays no click sound.
        return null;
    }
}
