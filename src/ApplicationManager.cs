using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
	RenderTexture renderTexture;

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
		}
	}
}
