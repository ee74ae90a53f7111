/*
 * Copies PlayerScript.reasonOfEnd into this object's UI Text once, on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextToEndOfGameReason : MonoBehaviour 
{
	void Awake () 
	{
		GetComponent<Text>().text = PlayerScript.reasonOfEnd;
	}
}
