/*
 * On Start, sets the Image's rect size to its sprite's texture-rect size in pixels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageREsizer : MonoBehaviour
{
	public Image image;

	void Start ()
	{
		image = GetComponent<Image>();
		image.rectTransform.sizeDelta = new Vector2(image.sprite.textureRect.width , image.sprite.textureRect.height);
	}
}
