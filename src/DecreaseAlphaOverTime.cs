/*
 * Keeps a sprite fully visible for timeToStart seconds, then fades its alpha linearly to zero over
 * timeToDisapear seconds and destroys it.
 */
using UnityEngine;


public class DecreaseAlphaOverTime : MonoBehaviour
{
	[HideInInspector]public SpriteRenderer spriteRend;
	[SerializeField] public float timeToStart = 10;
	[SerializeField] public float timeToDisapear = 3;

	void Awake ()
	{
		spriteRend = this.GetComponent<SpriteRenderer> ();
	}

	// Update is called once per frame
	void Update ()
	{
		timeToStart -= Time.deltaTime;
		if (timeToStart <= 0) {
			Color col = spriteRend.color;
			// For example, timeToStart at -1.5 with timeToDisapear 3 gives alpha 0.5.
			col.a = Mathf.Lerp (1, 0, -timeToStart / timeToDisapear);
			spriteRend.color = col;
			if (col.a <= 0) {
				Destroy (gameObject);
			}
		}
	}
}
