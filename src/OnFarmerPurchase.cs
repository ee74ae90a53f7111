/*
 * Relays FarmerHigher's farmer-bought event to its own event, clearing its listeners after the
 * first purchase so they run once; FarmerHigher must be on the same object.
 */
using UnityEngine;
using UnityEngine.Events;


public class OnFarmerPurchase : MonoBehaviour {

    public UnityEvent onPurchase;

    [HideInInspector]
    public FarmerHigher farmerHigher;

    private void Start() {
        farmerHigher = GetComponent<FarmerHigher>();
        farmerHigher.onfarmerBought.AddListener(OnFarmerPurchased);
    }

    void OnFarmerPurchased(GameObject farmer) {
        onPurchase.Invoke();
        onPurchase.RemoveAllListeners();
    }


}
