/*
 * Attaches an arrow indicator to the ButtonUpgrader of the flag held by a FlagManager on this same
 * GameObject. The arrow and this component are destroyed the first time the upgrader raises onUse.
 * After two end-of-frame waits, a missing FlagManager makes the component remove itself instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.AI.Upgrades;

public class AddArrowIndicatorsToUpgradeButton : MonoBehaviour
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
        // Unlike the other arrow scripts, this looks only on this GameObject and not in its
        // children.
        FlagManager flagManager = GetComponent<FlagManager>();
        if(flagManager != null){
            ButtonUpgrader buttonUpgrader = flagManager.flag.buttonUpgrader;
            buttonArrows = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetArrowButtonIndicator();
            // Parenting makes the arrow move with the upgrader button.
            buttonArrows.transform.SetParent(buttonUpgrader.transform);
            // Zero local position centres the arrow on the upgrader.
            buttonArrows.transform.localPosition = Vector3.zero;
            buttonUpgrader.onUse.AddListener(DestroyArrows);
        } else {
            Destroy(this);
        }
    }

    private void DestroyArrows(){
        Destroy(buttonArrows);
        Destroy(this);
    } 
}
