/*
 * Exposes OnBeginTalking to the Inspector; BeginTalking fires it for its listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class EvilBunny : MonoBehaviour {

	public UnityEvent OnBeginTalking;

	public void BeginTalking() {
		OnBeginTalking.Invoke();

	}
}
