/*
 * Records touches as they begin. Each new finger id gets a FingerTouch in activeTouches, holding
 * the starting Touch and the GUIButton under it, if any.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UnitTouchControls : MonoBehaviour {

    public Dictionary<int, FingerTouch> activeTouches;
    [HideInInspector]
    public CameraScript camScript;
    [HideInInspector]
    public Camera cam;

    /// <summary>
    /// Uses CameraScript.MousePos when present, else the child camera's ScreenToWorldPoint. The
    /// caller here passes touch.position, which is in screen pixels.
    /// </summary>
    public Vector2 NormalizedPosToWorldPos(Vector2 normPos)
    {
        if (camScript)
        {
            return camScript.MousePos(normPos);
        }
        else
        {
            return cam.ScreenToWorldPoint(normPos);
        }
    }

    void Start () {
        activeTouches = new Dictionary<int, FingerTouch>();
        //unable to associate with parent camera, its child, get child one instead.
        cam = GetComponentInChildren<Camera>(true);
        camScript = GetComponent<CameraScript>();
	}
	
	// Update is called once per frame
	void Update () {
	    for (int i = 0; i < Input.touchCount; i++)
        {
            var touch = Input.GetTouch(i);
            // The ContainsKey check keeps Dictionary.Add from throwing on a finger id already
            // stored.
            if (touch.phase==TouchPhase.Began && !activeTouches.ContainsKey(touch.fingerId))
            {
                AddFingerClick(touch);
            }
        }
    }

    public void AddFingerClick(Touch touch)
    {
        var fingerTouch = new FingerTouch();
        fingerTouch.touch = touch;
        var downWorldPos = NormalizedPosToWorldPos(touch.position);
        Collider2D overlapPoint=Physics2D.OverlapPoint(downWorldPos, SpriteLayer.GUI);
        // Null when nothing on the GUI layer is under the touch or the collider has no GUIButton.
        var button = overlapPoint ? overlapPoint.GetComponent<GUIButton>() : null;
        fingerTouch.buttonSelected = button;
        activeTouches.Add(touch.fingerId, fingerTouch);
    }

    public class FingerTouch
    {
        //posistion of touch
        public Touch touch;
        public GUIButton buttonSelected;
    }
}
