/*
 * Each frame turns the cog about z by the manager's normalised angle times 180 degrees, mirrored
 * for left cogs; without a manager the component removes itself.
 */
using UnityEngine;

public class BridgeCogs : MonoBehaviour
{
	public const float totalRotation = 180;

	[HideInInspector] public BridgeManager bridgeManager;
	public bool left;

    private void Start()
    {
		if(!bridgeManager)
        {
			Destroy(this);
        }
    }

    private void LateUpdate()
	{
		float angle = bridgeManager.normalisedAngle * totalRotation;
		if (left)
		{
			angle = -angle;
		}
		transform.eulerAngles = new Vector3(0, 0, angle);
	}
}
