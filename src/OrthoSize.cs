using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Sizes the game camera pixel-perfectly: every sprite pixel covers a whole number of screen pixels
/// (gameCameraMulti), the largest number that still shows all of minDimensions vertically. The
/// camera is centred on minDimensions, and the shared sizes are refreshed whenever the screen
/// size changes. The camera may sit on this object or below it (the level's camera rig).
/// </summary>
public class OrthoSize : MonoBehaviour
{
    public static OrthoSize instance;

    /// <summary>
    /// Screen pixels per sprite pixel.
    /// </summary>
    public static float gameCameraMulti = 1;
    /// <summary>
    /// World size of one screen pixel; positions are snapped to it.
    /// </summary>
    public static float gameCameraDistanceBetweenPixels = 1f / GameVision.PPU;
    public static float gameCameraOrthoSize = 5;
    /// <summary>
    /// World y range the camera shows.
    /// </summary>
    public static Bound1D verticleCamSize = new Bound1D(-5, 5);
    /// <summary>
    /// World area the camera shows, refreshed every frame as the camera moves.
    /// </summary>
    public static Bounds cameraBound;

    static UnityEvent onPostGameCameraResize;

    /// <summary>
    /// World y range that must always be visible.
    /// </summary>
    public Bound1D minDimensions = new Bound1D(-6.5f, 8.5f);

    [HideInInspector]
    public Camera thisCamera;

    int lastScreenWidth, lastScreenHeight;

    public static void AddOnPostGameCameraResize(UnityAction action)
    {
        if (onPostGameCameraResize == null)
        {
            onPostGameCameraResize = new UnityEvent();
        }
        onPostGameCameraResize.AddListener(action);
    }

    void Awake()
    {
        instance = this;
        thisCamera = GetComponentInChildren<Camera>();
        Resize();
    }

    void LateUpdate()
    {
        if (Screen.width != lastScreenWidth || Screen.height != lastScreenHeight)
        {
            Resize();
        }
        UpdateCameraBound();
    }

    public void Resize()
    {
        lastScreenWidth = Screen.width;
        lastScreenHeight = Screen.height;

        // E.g. 720 pixels for 15 units at 16 ppu gives 3 screen pixels per sprite pixel.
        gameCameraMulti = Mathf.Max(1, Mathf.Floor(Screen.height / (minDimensions.width * GameVision.PPU)));
        gameCameraDistanceBetweenPixels = 1f / (GameVision.PPU * gameCameraMulti);
        gameCameraOrthoSize = Screen.height / 2f * gameCameraDistanceBetweenPixels;

        thisCamera.orthographicSize = gameCameraOrthoSize;
        transform.SetY(minDimensions.center);
        verticleCamSize = new Bound1D(minDimensions.center - gameCameraOrthoSize, minDimensions.center + gameCameraOrthoSize);
        UpdateCameraBound();

        if (onPostGameCameraResize != null)
        {
            onPostGameCameraResize.Invoke();
        }
    }

    void UpdateCameraBound()
    {
        float aspect = (float)Screen.width / Screen.height;
        cameraBound = new Bounds(transform.position, new Vector3(gameCameraOrthoSize * 2 * aspect, gameCameraOrthoSize * 2, 0));
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
