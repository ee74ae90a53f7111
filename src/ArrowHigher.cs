/*
 * Runs a purchasable archer barracks button. When released with enough gold, it spawns a soldier
 * prefab beside the parent castle, deducts the cost, plays spawn audio and fires onPurchase.
 * Without enough gold it shows a floating "Not enough gold" message and a no-money sound instead.
 * Each instance joins a static list in Awake and leaves it in OnDestroy, and a level-start hook
 * resets the shared archer count. Successive spawn x-positions fan out alternately to either side
 * of the castle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.AI;
using Game.Audio;

public class ArrowHigher : Button {

	public const float archeryRangeZPos = 1.89f;
	public static List<ArrowHigher> instances;

    [SerializeField] public float SoldierCost;
    [SerializeField] public GameObject soldier;
    [SerializeField] public UnityEvent onPurchase;
	[SerializeField] public float createdY = -3.166f;
	public static int numberOfArchers;
	
	[HideInInspector]
	public float spawnOffset;
	public const float distanceBetweenFlags = 1.05f;
	public const float maxFlagDist = 3.5f;

    public static SoldierEvent onSoldierPurchase;

    public class SoldierEvent : UnityEvent<SoldierAI>
    {

	}
    
    public static void OnNewLevel()
    {
        numberOfArchers = 0;
    }

	/// <summary>
	/// Returns the current offset and then prepares the next one. Starting from 0, successive calls
	/// give 0, 1.05, -1.05, 2.1, -2.1, 3.15, -3.15. Once the prepared offset would exceed 3.5, it
	/// restarts at half a flag spacing or at 0, depending on whether the offset divides evenly by
	/// the spacing.
	/// </summary>
	public float GetNextXSpawnPos()
	{
		float val = spawnOffset;
		if(spawnOffset <= 0)
		{
			spawnOffset -= distanceBetweenFlags;
		}
		
		spawnOffset = -spawnOffset;

		if (Mathf.Abs(spawnOffset) > maxFlagDist)
		{
			Debug.Log(spawnOffset);
			if (spawnOffset % distanceBetweenFlags == 0)
				spawnOffset = .5f * distanceBetweenFlags;
			else
				spawnOffset = 0;
		}
		return val + castleTransform().position.x;
	}
	public virtual Transform castleTransform()
    {
		return transform.parent;
    }
	public override void Awake()
    {
		base.Awake();
        if(instances == null)
        {
            instances = new List<ArrowHigher>();
        }
        instances.Add(this);
		AudioManager.Intialize();
        PlayerScript.AddOnLevelStart(OnNewLevel);
        // Each instance's Awake replaces this static event with a new one, so only listeners added
        // after the last Awake are kept.
        onSoldierPurchase = new SoldierEvent();

		// Places the button just in front of its parent at local z -0.01, then moves the parent
		// archery range to a fixed depth.
		transform.SetLocalZ(-.01f);

		transform.parent.SetZ(archeryRangeZPos);
	}

	public override void OnRelease()
	{
		
		if (PlayerScript.currentGold >= SoldierCost)
		{
			Vector3 pos = castleTransform().position;
			pos.z = soldier.transform.position.z;
			pos.x = GetNextXSpawnPos();
			GameObject soldierInstanced = GameObject.Instantiate(
				soldier, 
				pos,
				Quaternion.identity);
			soldierInstanced.GetComponent<UnitMovement>().autoGround = false;
			// The soldier becomes a sibling of the range in the hierarchy rather than its child.
			soldierInstanced.transform.SetParent(transform.parent.parent);
			numberOfArchers++;

			PlayerScript.currentGold -= SoldierCost;
			UnitVoiceAudio.PlayArcherSpawn(pos.x);
			// The base release sound plays only on a successful purchase.
			base.OnRelease();
            onPurchase.Invoke();
		}
		else
		{
			PopupText.AddMovingText("Not enough gold", transform.position + Vector3.up * 2.5f, Vector3.up / 2, 5, Color.grey);
			OtherSFX.PlayNoMoney(transform.position.x);
		}
	}

	public GameObject Parent()
	{
		return transform.parent.gameObject;
	}
	public void KillBarack()
	{
		GameObject.Destroy(gameObject);
	}


    public void OnDestroy()
    {
        instances.Remove(this);
    }

    public override string Description()
	{
		
		return SoldierCost.ToString() + "G";
	}
}
