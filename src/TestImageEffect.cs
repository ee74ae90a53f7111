/*
 * Camera effect that pixelates the image and tints an overlay sprite while T is held. Update moves
 * pixelation toward 0 while T is down and back toward 1 otherwise. OnRenderImage maps that value
 * through the two curves to the overlay colour and to the target resolution sent as _TexSize. Once
 * pixelation is exactly 1, it bypasses the material.
 */
using UnityEngine;

public class TestImageEffect : MonoBehaviour
{
	public Material mat;
	public float timeScale;

	public AnimationCurve pixlationCruve;
	public AnimationCurve blackScreenCurve;


	[HideInInspector]
	public SpriteRenderer spriteRend;
	[SerializeField]
	public Color max = Color.black;
	[SerializeField]
	public Color min = Color.clear;

	[HideInInspector]
	public float pixelation = 1;


	void Awake()
	{
		spriteRend = GetComponentInChildren<SpriteRenderer>();
	}
	
	void Update ()
	{
		if (Input.GetKey(KeyCode.T))
		{
			pixelation = Mathf.MoveTowards(pixelation , 0 , Time.deltaTime * timeScale);

		}
		else
		{
			pixelation = Mathf.MoveTowards(pixelation , 1 , Time.deltaTime * timeScale);
		}
	}

	void OnRenderImage(RenderTexture src , RenderTexture dest)
	{
		spriteRend.color = Color.Lerp(max , min , blackScreenCurve.Evaluate(pixelation));
		mat.SetVector("_TexSize" , new Vector4(src.width , src.height , src.width * pixlationCruve.Evaluate(pixelation) , src.height * pixlationCruve.Evaluate(pixelation)));
		if (pixelation != 1)
			Graphics.Blit (src , dest , mat);
		else
			Graphics.Blit (src , dest);
	}
}
