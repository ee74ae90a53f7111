/*
 * Keeps SoldierHigher's release handling, then also fires onClick.
 */
using UnityEngine;
using UnityEngine.Events;

public class SoldierHigherTutorial : SoldierHigher {
	
    public	UnityEvent	onClick;

	public override void OnRelease() {
		base.OnRelease();
		onClick.Invoke();
	}
}
