/*
 * At start, fires onSkirmish when a SkirmishModeBalance instance exists, otherwise onNotSkirmish.
 */
using UnityEngine;
using UnityEngine.Events;

public class IsSkirmishMode : MonoBehaviour {

	public UnityEvent onSkirmish;
	public UnityEvent onNotSkirmish;

	// Use this for initialization
	void Start () {
		if (SkirmishModeBalance.instance) {
			onSkirmish.Invoke();
			}else {
			onNotSkirmish.Invoke();
			}
		}
	
	}
