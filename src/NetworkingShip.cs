/*
 * Slides the child ShipModule along local x at boatSpeed and clamps it inside the lake bounds.
 * SetBoundaries supplies the bounds, speed, water width and direction that Update relies on.
 */
using Game.Audio;
using UnityEngine;

public class NetworkingShip : MonoBehaviour {

    [HideInInspector]
    public ShipModule shipModule;
    [HideInInspector]
    public Bound1D lakeBound;
    public float boatSpeed = 5f;


    [HideInInspector]
    public bool movingLeft;

    [HideInInspector]
    public WaterControl waterControl;


    public void Awake()
    {
        shipModule = GetComponentInChildren<ShipModule>();
    }

    public void SetBoundaries(Bound1D lakeBounds, float boatSpeed, float lakeExtents, bool movingLeft)
    {
        // Bounds are converted relative to this transform so they can be compared with the
        // module's localPosition.
        lakeBound = lakeBounds.FromWorldSpace(transform);

        this.boatSpeed = boatSpeed;

        waterControl = GetComponentInChildren<WaterControl>();
        waterControl.transform.SetXScale(lakeExtents);

        

        this.movingLeft = movingLeft;
    }


    // Update is called once per frame
    public void Update ()
    {
        float newLocalX = shipModule.transform.localPosition.x;
        // Direction picks the sign: moving left subtracts boatSpeed times the frame time.
        newLocalX += (movingLeft ? -1 : 1) * boatSpeed * Time.deltaTime;

        // At either bound the ship stays pinned until the direction changes.
        newLocalX = Mathf.Clamp(newLocalX ,lakeBound.min, lakeBound.max);

        shipModule.transform.SetLocalX(newLocalX);
    }

}
