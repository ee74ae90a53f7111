using UnityEngine;

public class ShineAnimation : MonoBehaviour 
{
	public AnimationCurve shineCurve;
	public SpriteRenderer shineRend;
	public float length = 1.5f;

	public static void ShineSprite(SpriteRenderer spriteRend)
	{
		GameObject o = new GameObject();
	}
	// Use this for initialization
	void Start () 
	{
		// Built in Start as a child so it follows this object. Any value assigned in the inspector
		// is replaced.
		shineRend = new GameObject(string.Empty).AddComponent<SpriteRenderer>();
		shineRend.transform.SetParent(transform);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
