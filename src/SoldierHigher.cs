/*
 * A gold-costed button that spawns soldiers around its castle. On release with enough gold it
 * loads the soldier prefab, places it at the next spawn x from a per-button sequence that
 * alternates sides around the parent, and reparents it to the grandparent. It then counts it,
 * notifies onSoldierPurchase listeners and charges the gold. Static state is shared by all
 * buttons: the live instances list, the soldier count reset at level start, and the purchase event
 * whose listeners are cleared at level end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using Game.AI;

public class SoldierHigher : Button {
	
	public static List<SoldierHigher> instances;
	
	public static int numberOfSoldiers = 0;
	[HideInInspector]
	public float spawnOffset = 0;
	public const float distanceBetweenFlags = 1.05f;
	public const float maxFlagDist = 3.5f;
	[SerializeField]
	public float SoldierCost;
	[SerializeField]
	public float createdY = -3.166f;
	
	
	public class SoldierEvent : UnityEvent<GameObject> { }
	public static SoldierEvent onSoldierPurchase;
	public static void OnNewLevel () {
		numberOfSoldiers = 0;
	}
	
	public static void OnLevelEnd () {
		if (onSoldierPurchase != null) onSoldierPurchase.RemoveAllListeners ();
	}
	
	/// <summary>
	/// Returns the previous offset and advances it to the opposite side, stepping out by 1.05 after
	/// each right-side spawn. Starting from 0, successive calls give offsets 0, 1.05, -1.05, 2.1,
	/// -2.1, 3.15, -3.15. Past 3.5, the offset resets to 0.525 if the float remainder is exactly
	/// zero and to 0 otherwise.
	/// </summary>
	public float GetNextXSpawnPos () {
		float temp = spawnOffset;
		
		if (spawnOffset <= 0) {
			spawnOffset -= distanceBetweenFlags; //Left side
		}
		
		spawnOffset = -spawnOffset;
		
		if (Mathf.Abs (spawnOffset) > maxFlagDist) {
			spawnOffset = (spawnOffset % distanceBetweenFlags) == 0 ? .5f * 1.05f : 0;
		}
		
		return temp + castleTransform ().position.x;
	}
	
	public GameObject soldier {
		get {
			// Each read calls Resources.Load again, so a single purchase loads the prefab several
			// times.
			return Resources.Load<GameObject>("Units/Soldier/NewSoldier");
		}
	}
	
	public static void AddOnSoldierPurchase (UnityAction<GameObject> action) {
		if (onSoldierPurchase == null) {
			onSoldierPurchase = new SoldierEvent ();
		}
		onSoldierPurchase.AddListener (action);
	}
	
	/// <summary>
	/// Virtual so subclasses can choose a different anchor for spawn positions; by default it is
	/// the parent.
	/// </summary>
	public virtual Transform castleTransform () {
		return transform.parent;
	}
	
	public override void Awake () {
		base.Awake ();
		// The list is created lazily and shared by all buttons; OnDestroy removes each one again.
		if (instances == null)
			instances = new List<SoldierHigher> ();
		instances.Add (this);
		
		
		PlayerScript.AddOnLevelStart (OnNewLevel);
		PlayerScript.AddOnLevelEnd (OnLevelEnd);
		
		if (onSoldierPurchase == null) {
			onSoldierPurchase = new SoldierEvent ();
		}
		transform.parent.SetZ(1.89f);
		transform.SetLocalZ(-0.01f);
	}
	
	public override void OnRelease () {
		if (PlayerScript.currentGold >= SoldierCost) {
			Vector3 spawnPos = castleTransform().position;
			// Keeps the prefab's own depth, and only x comes from the spawn sequence.
			spawnPos.z = soldier.transform.position.z;
			spawnPos.x = GetNextXSpawnPos();
			GameObject newSoldier = Instantiate (soldier, spawnPos, Quaternion.identity) as GameObject;
			
			UnitMovement movement = newSoldier.GetComponent<UnitMovement>();
			// Ground snapping is turned off before the soldier is activated.
			movement.autoGround = false;
			
			// The soldier becomes a sibling of the castle, not its child.
			newSoldier.transform.SetParent(transform.parent.parent);
			
			numberOfSoldiers++;
			
			onSoldierPurchase.Invoke (newSoldier);
			newSoldier.SetActive (true);
			
			// Gold is only taken after the soldier exists and listeners have been called.
			PlayerScript.currentGold -= SoldierCost;
			
			base.OnRelease ();
			
			if (onSoldierPurchase != null) {
				onSoldierPurchase.Invoke(newSoldier);
			}
			
			Game.Audio.UnitVoiceAudio.PlaySoldierSpawn(newSoldier.transform.position.x);
			
		} else {
			Game.Audio.OtherSFX.PlayNoMoney(transform.position.x);
			// Shown higher than the bridge button's message, 2.5 units above the button.
			PopupText.AddMovingText ("Not enough gold", transform.position + Vector3.up * 2.5f, Vector3.up / 2f, 5f, Color.grey);
		}
	}
	
	public GameObject Parent () {
		return transform.parent.gameObject;
	}
	
	public void KillBarack () {
		Destroy (gameObject);
	}

	public void OnDestroy () {
		instances.Remove (this);
	}
	
	public override string Description () {
		return SoldierCost.ToString () + "G";
	}

}
