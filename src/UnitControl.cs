/*
 * Turns mouse input into selection. Each frame it hovers and clicks GUIButtons on the GUI layer;
 * otherwise it picks a SelectableUnit on the SelectableObjects layer and sends it right-click
 * orders. A clicked button stays in GUISelected until mouse-up, when Release decides between
 * Released and UnSelected and restores the z it raised. One static instance holds state other code
 * reads, such as mousePos, selected and GUISelected. LateUpdate moves the selection marker and
 * keeps a smoothed mouse delta.
 */
using System.Collections.Generic;
using UnityEngine;
 public partial class UnitControl : MonoBehaviour
{
    public bool messAroundWithZ = true;

    public KeyCode select = KeyCode.Mouse0, order = KeyCode.Mouse1;

    public const float SelectedZ = -2;
    public static SelectableUnit selected;
    public static float selectedObjectZ;

    public static GUIButton GUISelected;
    public static GUIButton mousingOver;

    public static UnitControl instance;
    Vector2 avgMouseDelta, previousMousePos;
    Queue<Vector2> previousMousePositions;
    [HideInInspector]
    public GameObject selector;

    //private vars
    public static CameraScript associatedCameraScript;
    public static Camera controlCamera;
    /// <summary>
    /// Cursor in world space: uses CameraScript's own mapping when present, otherwise the child
    /// camera found in Awake.
    /// </summary>
    public static Vector2 mousePos
    {
        get
        {
            if (!associatedCameraScript)
            {
                return controlCamera.ScreenToWorldPoint(Input.mousePosition);
            }
            return CameraScript.mousePos;
        }
    }

    /// <summary>
    /// Setting it first releases any held button, so a disabled control leaves nothing in
    /// GUISelected.
    /// </summary>
    public static bool controlEnabled
    {
        get
        {
            return instance && instance.enabled;
        }
        set
        {
            if (instance)
            {
                instance.Release();
                instance.enabled = value;
            }
        }
    }

    public bool minimapClickable = true;

    public LayerMask GUI,SelectableObjects;

    void Awake()
    {
        // selected is static, so it is cleared for the new scene. The selection marker comes from
        // a Resources prefab and starts hidden.
        selected = null;
        //game will always check if control is enabled or disabled
        //PauseScript sets it
        selector = Instantiate(Resources.Load<GameObject>("Prefabs/GUI/SelectionIndicator"));
        selector.SetActive(false);
        // A previous instance is released and its component destroyed, so only the newest one
        // runs.
        if (instance != null)
        {
            instance.Release();
            Destroy(instance);
        }
        instance = this;

        controlCamera = GetComponentInChildren<Camera>(true);
        associatedCameraScript = GetComponent<CameraScript>();
        mousingOver = null;
        GUISelected = null;
        if (previousMousePositions == null)
        {
            previousMousePositions = new Queue<Vector2>();
        }
    }

    void Update()
    {
        //controls could use some rework, somewhere it uses names, somewhere keys
        if (PauseScript.Paused)
        {
            // While paused, any held button is let go and no input is handled.
            Release();
            return;
        }
        // Hover changes only while no button is held, so a press keeps its button's hover state.
        if (GUISelected == null)
        {
            var hit = Physics2D.OverlapPoint(mousePos, GUI);
            if (mousingOver != null && mousingOver.collider() != hit)
            {
                mousingOver.MouseOver(false);
            }
            if (hit!= null)
            {
                mousingOver = hit.GetComponent<GUIButton>();
                if (mousingOver != null)
                {
                    mousingOver.MouseOver(true);
                }
            }
        }
        // Mouse-up ends a press before any new click in the same frame is handled.
        if (Input.GetKeyUp(select))
        {
            Release(); 
        }

        // Clicks on the minimap are left to the minimap when it exists and is clickable.
        if (MiniMapCamera.instance == null || !minimapClickable || !MiniMapCamera.MiniMapClicked())
        {
            if (Input.GetKeyDown(select))
            {
                if (GUISelected != null)
                {
                    GUISelected.Released();
                    GUISelected = null;
                }
                Collider2D hit;
                Vector2 mousePos=UnitControl.mousePos;
                // GUI buttons take precedence over selectable units at the same point.
                if (hit = Physics2D.OverlapPoint(mousePos, GUI))
                {
                    GUISelected = hit.gameObject.GetComponent<GUIButton>();
                    if (GUISelected != null)
                    {
                        //in these conditional branches so it doesn't store the position everytime
                        selectedObjectZ = GUISelected.collider().transform.position.z;
                        GUISelected.Clicked();
                        //super ugly
                        if (selectedObjectZ > SelectedZ && !GUISelected.CustomZControl())
                        {
                            // Buttons behind SelectedZ are pulled forward while held, e.g. a
                            // button at z 0 moves to -2, and Release puts back the stored 0.
                            // Buttons at -2 or nearer, and those with CustomZControl, stay put.
                            SetZ(GUISelected.collider().transform, SelectedZ);
                        }
                    }
                }
                else if (hit=Physics2D.OverlapPoint(mousePos, SelectableObjects))
                {
                    if (selected != null)
                    {
                        selected.Selected(false);
                    }
                    // Prefers the lowest z: the first hit is replaced by any later overlapping
                    // collider whose z is lower.
                    float lowestZ = hit.transform.position.z;
                    selected = hit.transform.GetComponent<SelectableUnit>();
                    var cols = Physics2D.OverlapPointAll(mousePos, SelectableObjects);
                    var i=1;
                    for (; i < cols.Length; i++)
                    {
                        if (cols[i].transform.position.z < lowestZ)
                        {
                            lowestZ = cols[i].transform.position.z;
                            selected = cols[i].transform.GetComponent<SelectableUnit>();
                        }
                    }
                    selected.Selected(true);
                }
                else
                {
                    if (selected != null)
                    {
                        selected.Selected(false);
                    }
                    selected = null;
                }
            }
            else
            {
                // Right-click orders are sent only in frames without a left-click press.
                if (Input.GetKeyDown(order) && selected != null)
                {
                    selected.OrderTo(mousePos);
                }
            }
           
        }
    }

    /// <summary>
    /// Releases only when the given button is the one currently held.
    /// </summary>
    public static void ReleaseIfSelected(GUIButton guiButton)
    {
        if (instance)
        {
            if (GUISelected== guiButton)
            {
                instance.Release();
            }
        }
    }

    /// <summary>
    /// GUISelected is cleared before any callback, so a Release started from inside one returns at
    /// once. A destroyed collider, which Unity reports as null, gets only UnSelected. Otherwise the
    /// press counts as Released only if the cursor is still over the collider, else UnSelected. The
    /// saved z is then put back unless the button controls z itself.
    /// </summary>
    public void Release()
    {
        if (GUISelected == null)
        {
            return;
        }
        GUIButton lastGUIselected = GUISelected;
        GUISelected = null;
        Collider2D collider = lastGUIselected.collider();
        Vector2 mousePosition = mousePos;
        //null reference or are still checking equals to null so unity is checking containing fake null..
        if (!collider)
        {
            lastGUIselected.UnSelected();
            lastGUIselected = null;
            return;
        }
        //For InstantiatePrefabs, whose script might be destroyed while control values contain their reference.
        if (collider.OverlapPoint(mousePosition))
        {
            lastGUIselected.Released();
        }
        else
        {
            lastGUIselected.UnSelected();
        }
        if (!lastGUIselected.CustomZControl())
        {
            SetZ(collider.transform, selectedObjectZ);
        }
        lastGUIselected = null;
    }

    /// <summary>
    /// Does what a click on the button would do, for code that selects one directly. A null button
    /// just releases the current one.
    /// </summary>
    public void SelectButton(GUIButton button)
    {
        Release();
        GUISelected = button;
        if (GUISelected != null)
        {
            //in these conditional branches so it doesn't store the position everytime
            selectedObjectZ = GUISelected.collider().transform.position.z;
            GUISelected.Clicked();
            //super ugly
            if (selectedObjectZ > SelectedZ && !GUISelected.CustomZControl())
            {
                SetZ(GUISelected.collider().transform, SelectedZ);
            }
        }
    }

    public void SetZ(Transform trans, float z)
    {
        // When off, the z raise on press and the restore on release both do nothing.
        if (messAroundWithZ)
        {
            var pos = trans.position;
            pos.z = z;
            trans.position = pos;
        }
    }

    void LateUpdate()
    {
        // The marker follows only the x of the selected unit's object.
        bool selectorOn = !(selected == null);
        selector.SetActive(selectorOn);
        if (selectorOn)
        {
            var pos = selector.transform.position;
            pos.x = selected.AssociatedObject().transform.position.x;
            selector.transform.position = pos;
        }

        var newMousePos = (Vector2)Input.mousePosition;
        if (previousMousePos != newMousePos)
        {
            // Keeps at most 11 deltas: the oldest is dropped once more than 10 are stored, and
            // then one is added.
            if (previousMousePositions.Count > 10f)
            {
                previousMousePositions.Dequeue();
            }
            // Each pixel change is divided by 15 and clamped to length 1, e.g. a 30 px jump
            // becomes 1 and a 6 px move 0.4. The average is recomputed only when the mouse moves.
            var toEnqueue = newMousePos - previousMousePos;
            toEnqueue /= 15f;
            toEnqueue=Vector2.ClampMagnitude(toEnqueue,1);
            previousMousePositions.Enqueue(toEnqueue);
            //avareage
            avgMouseDelta = Vector2.zero;
            foreach (var pastPos in previousMousePositions.ToArray())
            {
                avgMouseDelta += pastPos;
            }
            avgMouseDelta /= previousMousePositions.Count;
            previousMousePos = newMousePos;
        }
    }

    public void Restart()
    {
        LevelManager.currentLevel.LoadLevel(false);
    }
}
