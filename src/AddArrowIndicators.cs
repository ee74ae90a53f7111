/*
 * Places an arrow indicator over a ButtonWithEvent on this object or its children, and removes
 * both the arrow and this component when that button raises onButtonPressed. The lookup runs only
 * after two end-of-frame waits; if no button is found, the component removes itself and no arrow
 * appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AddArrowIndicators : MonoBehaviour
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
        ButtonWithEvent bridgePurchaseButton = GetComponentInChildren<ButtonWithEvent>();
        if(bridgePurchaseButton != null){
            buttonArrows = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetArrowButtonIndicator();
            // The position is copied once, so the arrow does not follow the button if it later
            // moves.
            buttonArrows.transform.position = bridgePurchaseButton.transform.position;
            bridgePurchaseButton.onButtonPressed.AddListener(DestroyArrows);
        } else {
            Destroy(this);
        }
    }

    private void DestroyArrows(){
        Destroy(buttonArrows);
        // Destroys only this component, not its GameObject.
        Destroy(this);
    } 
}
