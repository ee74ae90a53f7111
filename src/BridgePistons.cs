/*
 * Each frame stretches and aims a piston sprite from this object to a fixed offset on one bridge,
 * picking that bridge from the manager's list two frame ends after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BridgePistons : MonoBehaviour
{
	static readonly Vector2 pistonOffset = new Vector2(0.685f, -1.162f);

	public const float totalRotation = 180;

	[HideInInspector] public BridgeManager bridgeManager;
	public bool left;
	public SpriteRenderer piston;
	private Bridge bridge;

	private void Start()
    {
		if (!bridgeManager)
		{
			Destroy(gameObject);
            return;
		}
		StartCoroutine(LateStart());
    }

    private IEnumerator LateStart()
    {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		int bridgeCount = bridgeManager.bridges.Length;
		if(bridgeCount == 0)
        {
			Destroy(gameObject);
		}
        else if(bridgeCount == 1)
        {
			bridge = bridgeManager.bridges[0];
		}
        else
        {
			// The XOR gives a right piston the bridge with the larger x and a left piston the
			// other one: if bridge 0 lies right of bridge 1, a non-left piston takes bridge 0 and
			// a left piston takes bridge 1.
			bridge = bridgeManager.bridges[0].transform.position.x > bridgeManager.bridges[1].transform.position.x ^ left ? bridgeManager.bridges[0] : bridgeManager.bridges[1];
		}
	}

    private void LateUpdate()
	{
		if(!bridge)
        {
			return;
        }

		Vector2 end = bridge.transform.TransformPoint(pistonOffset);
		Vector2 difference = end - (Vector2)transform.position;
		// X scale is distance over sprite width, so a distance of 3 with a sprite 2 wide gives a
		// scale of 1.5.
		piston.transform.localScale = new Vector3(difference.magnitude / piston.sprite.Width(), 1, 1);
		transform.LookAt2D(end, 90);
	}
}
