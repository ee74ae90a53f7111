/*
 * On Start, picks one entry at random from the list and writes its line and description into
 * whichever of the two Text fields are assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandomDescription : MonoBehaviour {
	[System.Serializable]
	public struct LineDescriptions {
		public string line;
		public string discription;
	}

	public List<LineDescriptions> discriptions;

	public Text line;
	public Text discription;

	void Start () {
		// The integer Range excludes its upper bound, so the index runs from 0 to Count-1. With an
		// empty list, reading an entry throws.
		int index = UnityEngine.Random.Range (0, discriptions.Count);

		if (line)
			line.text = discriptions [index].line;
		if (discription)
			discription.text = discriptions [index].discription;
	}
}
