/*
 * Copies the basedOn renderer's color onto this object's SpriteRenderer every frame.
 */
using UnityEngine;
public class SetSpriteColorBasedOnSprite : MonoBehaviour
{
	public SpriteRenderer basedOn;
	private SpriteRenderer spriteRend;
	void Start()
	{
		spriteRend = GetComponent<SpriteRenderer>();
	}
	void Update()
	{
		spriteRend.color = basedOn.color;
	}
}
