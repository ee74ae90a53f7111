/*
 * Shows an arrow indicator at a PurchaseGameobjectActivation on this object or its children until
 * that component raises onActivation. At that point the arrow and this component are destroyed.
 * The lookup is delayed by two end-of-frame waits; if nothing is found, the component removes
 * itself and no arrow appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AddArrowIndicatorsToBridgeButton : MonoBehaviour
{
    GameObject buttonArrows;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LateStart());
    }

    private IEnumerator LateStart(){
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        PurchaseGameobjectActivation bridgePurchaseButton = GetComponentInChildren<PurchaseGameobjectActivation>();

        if(bridgePurchaseButton != null){
            buttonArrows = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetArrowButtonIndicator();
            // The arrow is an unparented copy of the position, so it stays put even if the
            // purchase object moves.
            buttonArrows.transform.position = bridgePurchaseButton.transform.position;
            bridgePurchaseButton.onActivation.AddListener(DestroyArrows);
        } else {
            Destroy(this);
        }
    }

    private void DestroyArrows(){
        Destroy(buttonArrows);
        Destroy(this);
    } 
}
