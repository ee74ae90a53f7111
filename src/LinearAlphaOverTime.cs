using UnityEngine;

public class LinearAlphaOverTime : MonoBehaviour 
{
	[SerializeField]
	public float changeOverTime;

	[HideInInspector]
	public SpriteRenderer spriteRend;
	// Use this for initialization
	void Awake () 
	{
		spriteRend = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Alpha changes by changeOverTime per second, so a negative value fades the sprite out.
		spriteRend.SetAlpha(spriteRend.color.a + changeOverTime * Time.deltaTime);
	}
}
