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
		// Six buttons are created, all at the local origin; the array is left empty.
		unitsShortcuts = new GameObject[6];

		float yPos = -0.5f;

		if (!buttonPrefab)
			return;

		for (int i = 0; i < unitsShortcuts.Length; i++) {
			GameObject button = Instantiate(buttonPrefab, transform);
			button.transform.localPosition = default(Vector3);
			}
		}
	
	// Update is called once per frame
	void Update () {
		
		}
	}
