/*
 * Logs the screen width and height in pixels every frame.
 */
using UnityEngine;

public class OrthoHelp : MonoBehaviour {

    void Update()
    {
        Debug.Log(Screen.width + "," + Screen.height);
    }
}
