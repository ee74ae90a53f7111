/*
 * Toggles the parent BridgeManager on release and swaps the button's sprite set to match the
 * bridge's new state. While the manager is enabled, a cog spins each frame in a direction that
 * follows the state.
 */
using UnityEngine;
using UnityEngine.Events;

public class BridgeButton : Button
{

	public Sprite bridgeClose;
	public Sprite bridgeCloseRollover;
	public Sprite bridgeOpen;

	public Sprite bridgeOpenRollover;
	public Transform cog;

	[HideInInspector]
	public BridgeManager bridgeManager;

	public override void Awake()
	{
		base.Awake();
		bridgeManager = GetComponentInParent<BridgeManager>();
	}

	public override void OnRelease()
	{
		bridgeManager.AlternateState();
		// The state is read after AlternateState, so the sprites show the new position; in both
		// branches mouseOver and selected share the rollover sprite.
		if(bridgeManager.closed)
        {
			unselected = bridgeClose;
			mouseOver = bridgeCloseRollover;
			selected = bridgeCloseRollover;

				
        }
        else
        {
			unselected = bridgeOpen;
			mouseOver = bridgeOpenRollover;
			selected = bridgeOpenRollover;
		}

		Game.Audio.OtherSFX.PlayGameUIButton();
	}

	void Update()
    {
		if(bridgeManager.enabled)
			cog.transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * ((bridgeManager.closed)? 180: -180 ));
	}

	public override string Description()
	{
		// Returns empty text until Awake has found the manager.
		if(bridgeManager != null)
        {
			return (bridgeManager.closed)? "Lower": "Raise";
		}
		return string.Empty;
	}
}
