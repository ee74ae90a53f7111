/*
 * Each frame sets the ship's target x to the flag's x and flips the flag sprite to face the
 * direction of travel. The 0.05 dead zone leaves the facing unchanged once the ship is nearly at
 * the flag. Awake expects FlagManager and ShipMovement on the same object.
 */
using UnityEngine;

public class ShipFlagController : MonoBehaviour
{
    [HideInInspector]
    public FlagManager flagManager;

    [HideInInspector]
    public ShipMovement shipMovement;

    void Awake()
    {
        flagManager = GetComponent<FlagManager>();
        shipMovement = GetComponent<ShipMovement>();
    }

    void Update()
    {
        shipMovement.targetPos = flagManager.flag.transform.position.x;

        if (Mathf.Abs(shipMovement.targetPos - shipMovement.transform.position.x) > 0.05f)
            flagManager.flag.spritRend.flipX = (shipMovement.targetPos - shipMovement.transform.position.x > 0);
    }
}
