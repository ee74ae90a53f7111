/*
 * Editor-time toggle that rescales a UI Text. Ticking doubleSize halves the local scale while
 * doubling sizeDelta and font size, and halfSize does the reverse, so the text appears about the
 * same size on screen.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class DoubleFontSizer : MonoBehaviour 
{
	public bool doubleSize;
	public bool halfSize;

	// Update is called once per frame
	void Update () 
	{
		if (doubleSize)
		{
			// Clearing the flag first means each tick of the box applies the change only once.
			doubleSize = false;
			RectTransform rectTrans = (RectTransform)transform;
			rectTrans.localScale = rectTrans.localScale / 2;
			rectTrans.sizeDelta = rectTrans.sizeDelta * 2;
			GetComponent<Text>().fontSize *= 2;
		}
		if (halfSize)
		{
			halfSize = false;
			RectTransform rectTrans = (RectTransform)transform;
			rectTrans.localScale *= 2;
			rectTrans.sizeDelta = rectTrans.sizeDelta / 2;
			GetComponent<Text>().fontSize /= 2;
		}
	}
}
