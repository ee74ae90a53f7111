/*
 * A purchasable button. On release it either activates its target object or rejects the purchase
 * for lack of gold. Activation shows the object, removes or disables the button, takes the cost
 * from the player's gold, alternates the state of any BridgeManager above it and fires
 * onActivation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PurchaseGameobjectActivation : Button {

	public GameObject obj;
	public float cost;
	public bool disableOnAwake = true;
	public bool destroyOnUse = true;
	[HideInInspector]
	public BridgeManager bridgeManager;
	public UnityEvent onActivation;
	
	
	public override void Awake () {
		base.Awake ();
		
		// Hides the target until it is bought, unless disableOnAwake is cleared.
		if (disableOnAwake && obj) {
			obj.SetActive (false);
		}
		
		bridgeManager = GetComponentInParent<BridgeManager> ();
	}
	
	public override void OnRelease () {
		// Gold equal to the cost is enough.
		if (PlayerScript.currentGold >= cost) {
			DoActivation ();
		} else {
			Game.Audio.OtherSFX.PlayNoMoney(transform.position.x);
			PopupText.AddMovingText ("Not enough gold", transform.position + Vector3.up, Vector3.up / 2f, 5f, Color.grey);
		}
		
	}
	
	
	/// <summary>
	/// The cost is charged here rather than in OnRelease, so direct calls, with or without the
	/// sound, also pay.
	/// </summary>
	public void DoActivation (bool withSFX = true) {
		if (withSFX) Game.Audio.OtherSFX.PlayBridgePurchase(transform.position.x);
		if (obj)
		   obj.SetActive (true);
		
		
		if (destroyOnUse) {
			// Destroy takes effect at the end of the frame, so the gold, bridge and event steps
			// below still run.
			Destroy (gameObject);
		} else {
			SetIntractable(false);
		}
		
		PlayerScript.currentGold -= cost;
		
		if (bridgeManager) {
			bridgeManager.AlternateState ();
		}
		
		if(onActivation != null){
			onActivation.Invoke();
		}
	}
	
	public override string Description () {
		// For example, a cost of 25 gives "25G".
		return cost.ToString () + "G";
	}
	
}
