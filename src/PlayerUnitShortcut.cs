using Game;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUnitShortcut : MonoBehaviour {

	public const float yDelta = 1;

	public GameObject buttonPrefab;

	[HideInInspector]
	public GameObject[] unitsShortcuts;

	// Use this for initialization
	void Start () {
		// Six buttons are created and stacked vertically; each is stored in the array.
		unitsShortcuts = new GameObject[6];

		float yPos = -0.5f;

		if (!buttonPrefab)
			return;

		for (int i = 0; i < unitsShortcuts.Length; i++) {
			GameObject button = Instantiate(buttonPrefab, transform);
			button.transform.localPosition = new Vector3(0, yPos, 0);
			yPos -= yDelta;
			unitsShortcuts[i] = button;
			}
		}
	
	// Update is called once per frame
	void Update () {
		
		}
	}
