using UnityEngine;

//Displays Text from a file on screen.
public class GUILabelFromText : MonoBehaviour
{
    //declare a file 
    public TextAsset textFile;

    //where the file text will be stored
    string text;

    // Use this for initialization
    void Start()
    {
        //texFile is your txt file
        text = textFile.text;
    }

    /// <summary>
    /// The transform's x and y are used directly as GUI pixels from the top-left, not converted
    /// from world space; text beyond 900 by 900 is cut off.
    /// </summary>
    private void OnGUI()
    {
        //Puts the text on a GUIlabel for you to see on OnGUI
        GUI.Label(new Rect(transform.position.x, transform.position.y, 900, 900), text);
    }

}
