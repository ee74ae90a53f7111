/*
 * Button that buys a unit from unitPrefab near the castle, activates it, charges SoldierCost and
 * plays a soldier spawn voice. When gold is short it plays a no-money sound and floats a warning
 * instead. Purchases are broadcast through a static SoldierEvent that outside code joins via
 * AddOnSoldierPurchase. Each GenericHigher's Awake registers a level-end callback that empties
 * this event, so static listeners last only for the current level.
 */
using UnityEngine;
using System;
using Game.AI;
using Game.AI.Upgrades;
using UnityEngine.Events;

public class GenericHigher : Button
{

    [SerializeField] public float createdY = -3.166f;
    [SerializeField] public float SoldierCost;
    public GameObject unitPrefab;

    public class SoldierEvent : UnityEvent<GameObject> { }
    public static SoldierEvent onSoldierPurchase;

    /// <summary>
    /// Clears listeners but keeps the event object, so later AddOnSoldierPurchase calls reuse it.
    /// </summary>
    public static void OnLevelEnd()
    {
        if (onSoldierPurchase != null)
            onSoldierPurchase.RemoveAllListeners();
    }

    /// <summary>
    /// The event is created lazily, so listeners can join before any GenericHigher has run Awake.
    /// </summary>
    public static void AddOnSoldierPurchase(UnityAction<GameObject> action)
    {
        if (onSoldierPurchase == null)
            onSoldierPurchase = new SoldierEvent();
        onSoldierPurchase.AddListener(action);
    }

    public virtual Transform castleTransform()
    {
        return transform.parent;
    }

    public override void Awake()
    {
        base.Awake();

        // Every instance registers the same static clear for level end.
        PlayerScript.AddOnLevelEnd(OnLevelEnd);
        if (onSoldierPurchase == null)
            onSoldierPurchase = new SoldierEvent();
    }

    public override void OnRelease()
    {
        if(PlayerScript.currentGold >= SoldierCost)
        {
            Vector3 pos = unitPrefab.transform.position;

            // Random.Range with float bounds picks any X from the castle's X minus 1 to plus 1. Y
            // and Z come from the prefab.
            pos.x = castleTransform().position.x +  UnityEngine.Random.Range(-1f,1f);

            GameObject instance = Instantiate(unitPrefab, pos, Quaternion.identity) as GameObject;
            onSoldierPurchase.Invoke(instance);
            // The spawned copy is activated explicitly, so the prefab itself may be stored
            // inactive.
            instance.SetActive(true);

            PlayerScript.currentGold -= SoldierCost;

            base.OnRelease();

            if (onSoldierPurchase != null)
            {
                onSoldierPurchase.Invoke(instance);
            }

            Game.Audio.UnitVoiceAudio.PlaySoldierSpawn(instance.transform.position.x);
        }
        else
        {
            Game.Audio.OtherSFX.PlayNoMoney(this.transform.position.x);
            PopupText.AddMovingText("Not enough gold", this.transform.position + Vector3.up * 1.5f,
                Vector3.up /2 , 5.0f, Color.grey );
        }
    }

    public override string Description()
    {
        return SoldierCost.ToString() + "G";
    }
}
