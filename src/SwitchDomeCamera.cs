/*
 * On the first SetupDomeCamera call after Awake has set an instance, creates a render texture
 * sized by SwitchDomeDisplay, points the camera at it and hands it to the display. Later calls do
 * nothing.
 */
using UnityEngine;

public class SwitchDomeCamera : MonoBehaviour {

    public static SwitchDomeCamera instance;

    private RenderTexture rendTex;
    Camera cam;

	public static void SetupDomeCamera(SwitchDomeDisplay display)
	{
		if(instance && instance.rendTex == null)
		{
			instance.rendTex = new RenderTexture(SwitchDomeDisplay.width, SwitchDomeDisplay.hegiht, 0);

			instance.cam.targetTexture = instance.rendTex;
            
            display.SetRendTex(instance.rendTex);
		}
	}

	void Awake()
	{
		instance = this;
		cam = GetComponent<Camera>();
	}

	void OnDestroy()
	{
		if(rendTex)
		{
			rendTex.Release();
		}
	}
}
