/*
 * Writes the version string during Awake into a Text or TextMesh on the same object, and fills
 * both when both are present. Both constants hold the same string, so shortVerNum changes nothing
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextToVersionNumber : MonoBehaviour
{
    public const string shortVersionNumber = "1.7.2a";
    public const string longVersionNumber = "1.7.2a";
    public string versionNum
    {
        get
        {
            return shortVerNum ? shortVersionNumber : longVersionNumber;
        }
    }
    public bool shortVerNum = true;
    

	private void Awake ()
    {
        Text text = GetComponent<Text>();
        TextMesh textMesh = GetComponent<TextMesh>();

        if (text != null)
        {
            text.text = versionNum;
        }
        if (textMesh != null)
        {
            textMesh.text = versionNum;
        }
	}
}
