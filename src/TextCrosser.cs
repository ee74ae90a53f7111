/*
 * Draws strike-through bars over each rendered line of a UI Text. Cross reads the line layout from
 * the text's cached generator and removes the text's existing children. It then clones the cross
 * template once per line, sizes it to that line's preferred width, and places it half a font size
 * below the line's top.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TextCrosser
{
	[HideInInspector] public Text text;
	public RectTransform cross;

	public void Cross(Text text)
	{
		this.text = text;

		TextGenerator gen = text.cachedTextGenerator;
		UILineInfo[] lines = gen.GetLinesArray();
		string fullText = text.text;

		text.transform.DestroyAllChildren();
		for (int i = 0; i < lines.Length; i++)
		{
			RectTransform crossGO = Object.Instantiate(cross.gameObject , text.transform , true).transform as RectTransform;
			crossGO.gameObject.SetActive(true);
			
			int startIndex = lines[i].startCharIdx;
			int length;
			// The last line runs to the end of the string, and every other line ends where the
			// next one starts.
			if (i == lines.Length -1)
			{
				length = fullText.Length - lines[i].startCharIdx;
			}
			else
			{
				length = lines[i+1].startCharIdx - lines[i].startCharIdx;
			}

			float width = gen.GetPreferredWidth(fullText.Substring(startIndex , length) , text.GetGenerationSettings(text.rectTransform.sizeDelta))/ OrthoSize.gameCameraMulti;
			crossGO.localScale = new Vector2(width , 1);

			crossGO.transform.SetLocalY(lines[i].topY / OrthoSize.gameCameraMulti - (text.fontSize /2f));
			
		}
	}


	public static int lastCanvasUpdateFrame = -1;
}
