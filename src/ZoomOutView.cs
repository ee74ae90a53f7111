/*
 * Tab toggles a zoomed-out view of the whole level. zoomoutAlong eases between 0 and 1 and blends
 * two things: the camera x, from its pre-zoom position to the level centre, and the orthographic
 * size, from the game size to one that fits the level width. Clicking while zoomed sets the return
 * x to the mouse and zooms back in.
 */
using UnityEngine;

public class ZoomOutView : MonoBehaviour 
{
	public static bool zoomingOut;
	public static float xPosBeforeZoomout;
	public static float currentXPos;
	public static float zoomoutAlong;

	public int camOriginalCullingMask;

	void Start () 
	{
		zoomingOut = false;
		zoomoutAlong = 0;


		Camera cam = CameraScript.instance.thisCamera;
		if(cam)
		{
			camOriginalCullingMask = cam.cullingMask;
		}
	}

	void LateUpdate () 
	{
		if(CameraScriptLoopable.loopable)	return;

		if(Input.GetKeyDown(KeyCode.Tab))
		{
			zoomingOut = !zoomingOut;
		}

		Camera cam = CameraScript.instance.thisCamera;

		cam.cullingMask = zoomingOut ? camOriginalCullingMask | LayerMasks.miniMapGUIMask : camOriginalCullingMask;

		// When fully zoomed in, the live camera x is kept as the point to return to and the rest
		// of the frame is skipped.
		if(!zoomingOut && zoomoutAlong <= 0)
		{
			currentXPos = xPosBeforeZoomout = cam.transform.position.x;
			return;
		}


		if(zoomingOut && Input.GetKeyDown(KeyCode.Mouse0))
		{
			xPosBeforeZoomout = UnitControl.mousePos.x;
			zoomingOut = !zoomingOut;
		}

		// At four per second, a full zoom in either direction takes a quarter second.
		zoomoutAlong += zoomingOut ? Time.deltaTime * 4 : -Time.deltaTime * 4;

		zoomoutAlong = Mathf.Clamp01(zoomoutAlong);

		Bound1D goalBound = CameraScript.levelBound;

		currentXPos = Mathf.Lerp(xPosBeforeZoomout, goalBound.center, zoomoutAlong);


		// This is the view height that fits the full level width at the camera's aspect; it is
		// halved below because orthographicSize is half the view height.
		float targetCamHeight = goalBound.width / cam.aspect;

		cam.orthographicSize = Mathf.Lerp(OrthoSize.gameCameraOrthoSize, targetCamHeight/2, zoomoutAlong);


		CameraScript.instance.xPosition = currentXPos;
	}
}
