/*
 * Relays the static soldier-purchase notification to its own event and clears its listeners after
 * the first purchase.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnSoldierPurchase : MonoBehaviour {

    public UnityEvent onPurchase;

    private void Start() {
        SoldierHigher.AddOnSoldierPurchase(OnSoldierPurchased);
    }

    void OnSoldierPurchased(GameObject Soldier) {
        onPurchase.Invoke();
        onPurchase.RemoveAllListeners();
    }


}
