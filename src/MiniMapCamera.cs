/*
 * Drives a singleton orthographic minimap camera that lives only in the UI scene and fits the
 * horizontal range allowed to the main camera into a viewport rectangle given by MiniMapBounds.
 * ReclaculateCameraSize sizes and places the camera and, whenever the viewport size changes,
 * captures a background snapshot into a child sprite. Listeners registered through the Add methods
 * run before and after each snapshot. MiniMapClicked converts a click inside the minimap into a
 * new x position for the main camera. SetupMiniMap must be called before the component updates,
 * because Awake disables it.
 */
using Game;
using Game.Difficulty;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using static Game.STATICS.RESOURCE_PATHS.BUNNIES;
using static Game.STATICS.RESOURCE_PATHS.CARROTS;
using static Game.STATICS.RESOURCE_PATHS.OTHER;

public partial class MiniMapCamera : MonoBehaviour {

    public static MiniMapCamera instance;
    public static Camera thisCamera;
    /// <summary>
    /// Child sprite that displays the captured background; Update keeps it centred on the camera.
    /// </summary>
    public static SpriteRenderer bgSnapShotRend;

    public static UnityEvent onPreSnapshot;
    public static UnityEvent onPostSnapshot;
    public static UnityEvent onPostFirstRender;

    [SerializeField] public float windowWidth = 0.4f;
    [SerializeField] public float bottomPosition = -8;

    /// <summary>
    /// Reset to false in Awake; when set, the second render during a snapshot clears only depth and
    /// draws over the first.
    /// </summary>
    public static bool enableSecondRender;

    public static float miniMapCamZ = -40f;
    public static float snapZPos = 50f;

    static RenderTexture rendTex;
    /// <summary>
    /// Viewport size used at the last capture; a new snapshot is taken only when it changes or a
    /// caller forces one.
    /// </summary>
    static Vector2 previousWindowExtents;

    public static void SetupMiniMap() {
        if (instance) {
            instance.enabled = true;
        }
    }

    public static void AddOnPreSnapshot(UnityAction action) {
        if (onPreSnapshot == null) {
            onPreSnapshot = new UnityEvent();
        }
        // Removing first means registering the same action twice still leaves it subscribed only
        // once.
        onPreSnapshot.RemoveListener(action);
        onPreSnapshot.AddListener(action);
    }

    public static void AddOnPostSnapshot(UnityAction action) {
        if (onPostSnapshot == null) {
            onPostSnapshot = new UnityEvent();
        }
        onPostSnapshot.RemoveListener(action);
        onPostSnapshot.AddListener(action);
    }

    public static void AddOnPostFireRender(UnityAction action) {
        if (onPostFirstRender == null) {
            onPostFirstRender = new UnityEvent();
        }
        onPostFirstRender.RemoveListener(action);
        onPostFirstRender.AddListener(action);
    }

    void Awake() {

        enableSecondRender = false;

        if (onPostSnapshot == null) {
            onPostSnapshot = new UnityEvent();
        }
        if (onPreSnapshot == null) {
            onPreSnapshot = new UnityEvent();
        }
        if (onPostFirstRender == null) {
            onPostFirstRender = new UnityEvent();
        }

        // Outside the UI scene the whole root hierarchy is removed, and a second copy inside it
        // destroys itself, leaving only one live instance.
        if (gameObject.scene.name != LevelLoader.LevelStringName(LevelLoader.LevelName.UI)) {
            transform.DestroySuperParent();
            return;
        }

        if (instance != null) {
            Destroy(gameObject);
            return;
        }

        instance = this;
        thisCamera = GetComponent<Camera>();
        thisCamera.cullingMask = 847853329;
        thisCamera.backgroundColor = Camera.main.backgroundColor;
        // Stays disabled, so Update does not run, until SetupMiniMap turns it back on.
        enabled = false;
    }

    void Start() {
        bgSnapShotRend = GetComponentInChildren<SpriteRenderer>();
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart() {
        // Waits until three frames have ended, so the background colour and bounds read below
        // reflect values other objects set during those frames.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (CameraScript.bgCam) {
            thisCamera.backgroundColor = CameraScript.bgCam.backgroundColor;
        }

        ReclaculateCameraSize();
        // Cleared after the first capture, so the next resize call that sees a non-zero window
        // captures again.
        previousWindowExtents = new Vector2(0, 0);
    }

    public static void ReclaculateCameraSize(bool forceUpdate = false) {

        Vector3 pos = instance.transform.position;

        //Camera Width
        float width = GetWidth();

        Vector2 max = MiniMapBounds.maxVec, min = MiniMapBounds.minVec;
        Vector2 worldWindow = new Vector2(max.x - min.x, max.y - min.y);

        // MiniMapBounds are viewport fractions, so the ratio is converted to pixels. Example: a
        // 0.4 by 0.2 window on a 1920 by 1080 screen gives 768 / 216 ≈ 3.556.
        float aspectRatio = (worldWindow.x * Screen.width) / (worldWindow.y * Screen.height);

        //camera dimensions
        float cameraWidth = width / aspectRatio;

        float cameraHeight = cameraWidth / 2;

        //apply camera dimensions
        thisCamera.orthographicSize = cameraHeight;

        //camera positions
        pos.x = width / 2 + CameraScript.instance.minXPosition;
        pos.y = cameraHeight + instance.bottomPosition;
        pos.z = miniMapCamZ;

        instance.transform.position = pos;

        bgSnapShotRend.transform.SetZ(snapZPos);

        Rect pixRect = new Rect(min.x, min.y, worldWindow.x, worldWindow.y);
        // A window lying wholly below the screen turns the camera off instead of giving it a
        // rectangle.
        if (pixRect.yMax < 0) {
            thisCamera.enabled = false;
        } else {
            thisCamera.enabled = true;
            thisCamera.rect = pixRect;
        }

        if (previousWindowExtents != worldWindow || forceUpdate) {
            CaputreCameraBackground();
        }
        previousWindowExtents = worldWindow;

    }

    /// <summary>
    /// Returns true only on a frame where the left button is held inside the minimap and the game
    /// is not paused; nothing happens while MultipleFlagSelection is held.
    /// </summary>
    public static bool MiniMapClicked() {

        if (MultipleFlagSelection.held) {
            return false;
        }

        Vector2 max = MiniMapBounds.maxVec, min = MiniMapBounds.minVec;
        Vector2 worldWindow = new Vector2(max.x - min.x, max.y - min.y);
        Rect miniMapBounds = new Rect(min.x, min.y, worldWindow.x, worldWindow.y);

        if (Input.GetKey(KeyCode.Mouse0) && !PauseScript._Pause) {

            Vector2 normalisedMouse = Input.mousePosition;
            // Turns the pixel position into viewport fractions so it can be tested against the
            // same rectangle used for the camera viewport.
            normalisedMouse.Scale(new Vector2(1f / Screen.width, 1f / Screen.height));

            if (!miniMapBounds.Contains(normalisedMouse)) {
                return false;
            }

            Vector3 pos = CameraScript.instance.position;
            // Only x is taken from the minimap; the main camera keeps its own y and z.
            pos.x = thisCamera.ScreenToWorldPoint(Input.mousePosition).x;

            CameraScript.instance.position = pos;

            CameraScriptLoopable.MiniMapClicked();
            return true;
        }
        return false;
    }

    void Update() {
        bgSnapShotRend.transform.SetXY(thisCamera.transform.position);
    }

    static float GetWidth() {
        return CameraScript.instance.maxXPosition - CameraScript.instance.minXPosition;
    }

    static void CaputreCameraBackground() {

        if (thisCamera == null) {
            return;
        }
        // Pre-snapshot listeners run before the day-night background is applied to this camera.
        onPreSnapshot.Invoke();

        if (DayNightControl.instance) {
            DayNightControl.instance.UpdateBG(thisCamera);
        }

        Rect pixRect = thisCamera.pixelRect;

        //Set camera stuff up
        rendTex = RenderTexture.GetTemporary((int)pixRect.width, (int)pixRect.height, 4);
        RenderTexture prevActive = RenderTexture.active;
        RenderTexture.active = rendTex;

        Rect prevCameraRect = thisCamera.rect;
        // Renders to the full texture, which was sized to the on-screen pixel rectangle, and the
        // culling mask is swapped for the snapshot then restored further down.
        thisCamera.rect = new Rect(0, 0, 1, 1);
        thisCamera.targetTexture = rendTex;
        CameraClearFlags prevClearFlag = thisCamera.clearFlags;
        thisCamera.cullingMask = 1048576;
        thisCamera.Render();

        if (enableSecondRender) {
            thisCamera.clearFlags = CameraClearFlags.Depth;
        }

        thisCamera.Render();
        thisCamera.clearFlags = prevClearFlag;

        //Stop taking snap
        thisCamera.targetTexture = null;
        thisCamera.rect = prevCameraRect;

        #region Read in render texture and apply to image 
        Texture2D screenShot = new Texture2D((int)pixRect.width, (int)pixRect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from RenderTexture.active, which is still the temporary texture at
        // this point.
        screenShot.ReadPixels(new Rect(0, 0, pixRect.width, pixRect.height), 0, 0);
        screenShot.Apply();
        screenShot.filterMode = FilterMode.Point;

        thisCamera.targetTexture = null;
        // Pixels per unit equal the texture height over twice the orthographic size, so the sprite
        // is exactly as tall in world units as the camera's view.
        var tempSprite = Sprite.Create(screenShot, new Rect(0, 0, (int)pixRect.width, (int)pixRect.height), new Vector2(0.5f, 0.5f), screenShot.height / 2f / thisCamera.orthographicSize);

        bgSnapShotRend.sprite = tempSprite;

        var bounds = bgSnapShotRend.bounds;
        float height = thisCamera.orthographicSize * thisCamera.aspect;
        // Scales the sprite so its half width matches the view's half width (orthographic size ×
        // aspect); the factor multiplies the current scale because the measured bounds already
        // include it.
        bgSnapShotRend.transform.localScale *= height / bounds.extents.x;
        bgSnapShotRend.transform.SetXY(thisCamera.transform.position);
        thisCamera.cullingMask = 847853329;
        #endregion

        //release render texture
        RenderTexture.active = prevActive;
        RenderTexture.ReleaseTemporary(rendTex);
        rendTex = null;

        if (DayNightControl.instance) {
            DayNightControl.instance.UpdateUsingCameraScript();
        }

        onPostSnapshot.Invoke();
    }

    void OnDrawGizmos() {
        // Any object carrying this camera in a scene whose name does not start with the UI scene
        // name logs a message and removes its root hierarchy when gizmos are drawn.
        if (!gameObject.scene.name.StartsWith(LevelLoader.LevelStringName(LevelLoader.LevelName.UI))) {
            Debug.Log("BASH-BOT HERE, the \"UI stuff\" is still here on this scene >..> that's old and shouldn't be here, gonna delete it for now ;)");
            if (gameObject.scene.name != LevelLoader.LevelStringName(LevelLoader.LevelName.UI)) {
                transform.DestroySuperParent(true);
                return;
            }
        }
    }
}
