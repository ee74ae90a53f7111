/*
 * Moves one orthographic camera sideways. Input comes from the keyboard axis, the scroll wheel and
 * the mouse near the screen edges. The camera is kept inside a level x range, and each end of that
 * range gets a large blocking collider. Each step adds a delta to a stored position that is not
 * snapped, clamps it, snaps the transform to the pixel grid, then fires onPostCameraMove. A static
 * instance, set in Awake, backs the static accessors that other code reads.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(OrthoSize))]
public class CameraScript : MonoBehaviour {

    //camZPos for dev
    public const float camZPos = -30;

    public static CameraScript _editorInstance;
    public static CameraScript editorInstance {
        get {
            return instance;
        }
    }

    /// <summary>
    /// Set in Awake to the first direct child whose name starts with "BGCamera"; it stays null if
    /// there is none.
    /// </summary>
    public static Camera bgCam;

    public Camera thisCamera;

    /// <summary>
    /// Sampled with 0 at the inner edge of the edge zone and 1 at the screen border; the result is
    /// scaled by cameraMouseSpeed.
    /// </summary>
    public AnimationCurve screenEdgeMouseScreenFactor;

    public const float widthOfBarriers = 9999;
    public const float heightOfBarriers = 9999;

    public static CameraScript instance;

    public static Transform quadsParent;
    public static BoxCollider2D leftQuad;
    public static BoxCollider2D rightQuad;
    /// <summary>
    /// World y of the bottom edge of the view: centre y minus the orthographic half height.
    /// </summary>
    public static float yMin { get { return instance.transform.position.y - instance.thisCamera.orthographicSize; } }

    public const float cameraSpeed = 25;

    public UnityEngine.Events.UnityEvent onPostCameraMove;

    /// <summary>
    /// Listeners are only added once Awake has set instance; calls made before that are silently
    /// dropped.
    /// </summary>
    public static void AddOnPostCameraMove(UnityEngine.Events.UnityAction action) {
        if (instance) {
            instance.onPostCameraMove.AddListener(action);
        }
    }

    [HideInInspector]
    public Vector3 _position;
    /// <summary>
    /// The setter only forwards x through xPosition, so clamping and snapping still apply, and y
    /// and z are ignored. The getter returns the stored position, which is not snapped.
    /// </summary>
    public Vector3 position {
        get {
            return _position;
        }
        set {
            xPosition = value.x;
        }
    }

    [HideInInspector]
    public float currentRealXPos = 0;
    public float loopLineOffset;

    /// <summary>
    /// The full level width, maxXPosition minus minXPosition, as opposed to the visible width.
    /// </summary>
    public static float width {
        get {
            if (instance == null) return 0;
            return instance.maxXPosition - instance.minXPosition;
        }
    }

    public static Vector2 mousePos {
        get {
            return instance.MousePos();
        }
    }

    public static float maxXPos {
        get {
            if (instance == null) {
                Debug.LogError("Instance is null, trying to get width");
                return 0;
            }
            return instance.maxXPosition;
        }
    }

    public static float minXPos {
        get {
            if (instance == null) {
                Debug.LogError("Instance is null, trying to get width");
                return 0;
            }
            return instance.minXPosition;
        }
    }

    /// <summary>
    /// The getter gives the x range the camera currently shows: centre ± orthographicSize × aspect.
    /// For example, size 5 and aspect 16/9 at x = 0 give about (-8.89, 8.89). The setter instead
    /// sets the level limits and moves the barrier colliders, so the value read back differs from
    /// the value written.
    /// </summary>
    public static Bound1D cameraBound {
        get {
            if (instance == null) {
                Debug.LogError("Instance is null, trying to get cameraBound");
                return default(Bound1D);
            }
            float pos = instance.transform.position.x;
            float width = instance.thisCamera.orthographicSize * instance.thisCamera.aspect;
            return new Bound1D(pos - width, pos + width);
        }
        set {
            instance.CreateBorders();
            instance.minXPosition = value.min;
            instance.maxXPosition = value.max;
            // Each barrier's centre is half its width plus 0.5 beyond the limit, so its inner edge
            // sits 0.5 outside. For min = -100 the centre is -5100 and the inner edge is -100.5.
            if (leftQuad && rightQuad) {
                leftQuad.size = new Vector2(widthOfBarriers, heightOfBarriers);
                rightQuad.size = new Vector2(widthOfBarriers, heightOfBarriers);

                leftQuad.transform.SetX(value.min - (widthOfBarriers / 2 + .5f));
                rightQuad.transform.SetX(value.max + (widthOfBarriers / 2 + .5f));
            }
        }
    }

    public static Bound1D levelBound {
        get {
            if (instance == null) {
                Debug.LogError("Instance is null, trying to get levelBound");
                return default(Bound1D);
            }
            return new Bound1D(instance.minXPosition, instance.maxXPosition);
        }
    }
    public bool movementAllowed = true;

    public float cameraMouseSpeed = 10;

    public float nomralizedDistanceFromEdgeOfScreen = .15f;
    public float maxXPosition = 100f;
    public float minXPosition = -100f;

    /// <summary>
    /// The setter clamps x to the limits minus a half width of aspect × Camera.main size. It keeps
    /// the clamped value in _position so that sub-pixel deltas add up across frames. It snaps only
    /// currentRealXPos and the transform. While movementAllowed is false it changes nothing.
    /// </summary>
    public virtual float xPosition {
        get {
            return _position.x;
        }
        set {
            if (!movementAllowed) {
                return;
            }
            float verticalHalfHeight = ((float)Screen.width / Screen.height) * Camera.main.orthographicSize;
            if (value > maxXPosition - verticalHalfHeight) {
                value = maxXPosition - verticalHalfHeight;
            } else if (value < minXPosition + verticalHalfHeight) {
                value = minXPosition + verticalHalfHeight;
            }
            _position.x = value;
            // C# % keeps the sign, so this truncates toward zero onto the pixel grid. With a
            // spacing of 0.0625, 10.03 becomes 10.0 and -10.03 becomes -10.0.
            value -= (value % OrthoSize.gameCameraDistanceBetweenPixels);
            currentRealXPos = value;
            transform.SetX(value);
        }
    }
    /// <summary>
    /// A duplicate removes only this component and keeps the first instance. z is copied before
    /// position is assigned because the position setter only writes x.
    /// </summary>
    public virtual void Awake() {
        if (instance != null) {
            Destroy(this);
            return;
        }
        instance = this;
        thisCamera = GetComponentInChildren<Camera>(true);
        _position.z = transform.position.z;
        position = transform.position;
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).name.StartsWith("BGCamera")) {
                bgCam = transform.GetChild(i).GetComponent<Camera>();
                break;
            }
        }
        currentRealXPos = transform.position.x;

        // This replaces any serialized event, so listeners must be added after this point, for
        // example through AddOnPostCameraMove.
        onPostCameraMove = new UnityEngine.Events.UnityEvent();
    }

    /// <summary>
    /// Reassigning the current limits runs the cameraBound setter, which builds and places the
    /// barrier colliders.
    /// </summary>
    public virtual void Start() {
        cameraBound = new Bound1D(minXPos, maxXPos);
        currentRealXPos = transform.position.x;
    }


    /// <summary>
    /// Each call makes a new QuadsParent. The two colliders are reused if they still exist, are put
    /// on the obstacle layer and moved under the new parent.
    /// </summary>
    public virtual void CreateBorders() {
        quadsParent = new GameObject("QuadsParent").transform;
        quadsParent.transform.localPosition = Vector3.zero;
        if (!leftQuad) {
            leftQuad = new GameObject("leftQuad").AddComponent<BoxCollider2D>();
        }

        if (!rightQuad) {
            rightQuad = new GameObject("rightQuad").AddComponent<BoxCollider2D>();
        }

        leftQuad.gameObject.layer = LayerMasks.layerIndexOfAllObsticle;
        rightQuad.gameObject.layer = LayerMasks.layerIndexOfAllObsticle;

        leftQuad.transform.SetParent(quadsParent);
        rightQuad.transform.SetParent(quadsParent);
    }


    void Update() {
        // This runs only while time is frozen outside the pause menu, so the camera can still move
        // using unscaled time.
        if (Time.timeScale == 0 && !PauseScript.Paused) {
            UpdateCamera(true);
        }
    }

    void FixedUpdate() {
        // During normal play the movement runs at the physics rate with scaled time.
        if (Time.timeScale != 0)
            UpdateCamera(false);
    }

    /// <summary>
    /// When movement is blocked the position setter returns early, so currentRealXPos is resynced
    /// to the transform.
    /// </summary>
    public virtual void ApplyMovementByDelta(float delta) {
        position += Vector3.right * delta;
        if (!movementAllowed) {
            currentRealXPos = transform.position.x;
        }
    }

    public virtual void UpdateCamera(bool unscaledTime) {

        // The keyboard axis is scaled by 25 and a scroll tick by 600; both become a per-second
        // speed once multiplied by the frame time below.
        float horDelta = Input.GetAxisRaw("Horizontal") * cameraSpeed + Input.GetAxis("Mouse ScrollWheel") * 600;

        float normalizedHorMousePos = Input.mousePosition.x / Screen.width;

        // Edge panning works only while the mouse's world y is above OrthoSize's minimum, so the
        // area below that line does not scroll.
        if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y> OrthoSize.instance.minDimensions.min) {

            if (normalizedHorMousePos < nomralizedDistanceFromEdgeOfScreen) {
                // The strength rises toward the border. With the 0.15 default, a mouse at 0.075 of
                // the width samples the curve at 0.5 and pans left.
                horDelta -= screenEdgeMouseScreenFactor.Evaluate(1 - normalizedHorMousePos / nomralizedDistanceFromEdgeOfScreen) * cameraMouseSpeed;
            }
            else {
                float mirrorHorzPos = 1 - normalizedHorMousePos;
                // The right edge is mirrored: the distance from the right border is measured the
                // same way and pans right.
                if (mirrorHorzPos < nomralizedDistanceFromEdgeOfScreen) {
                    horDelta += screenEdgeMouseScreenFactor.Evaluate(1 - mirrorHorzPos / nomralizedDistanceFromEdgeOfScreen) * cameraMouseSpeed;
                }
            }

        }


        horDelta *= unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (Input.GetKey(KeyCode.LeftShift)) {
            horDelta *= 3;
        }
        // A NaN delta is dropped here so it never reaches the stored position; the event is then
        // not fired for this step.
        if (float.IsNaN(horDelta)) return;
        ApplyMovementByDelta(horDelta);
        onPostCameraMove.Invoke();
        
	}

    private void OnDrawGizmos() {
		// In the editor the camera's z is forced to camZPos. The spheres mark the two level
		// limits.
		transform.SetZ (camZPos);
        Gizmos.DrawWireSphere(new Vector3(minXPosition, position.y, position.z), 2f);
        Gizmos.DrawWireSphere(new Vector3(maxXPosition, position.y, position.z), 2f);
    }

    public virtual Vector2 MousePos() {
        return MousePos(Input.mousePosition);
    }

    /// <summary>
    /// Converts a screen point through thisCamera and keeps only x and y.
    /// </summary>
    public virtual Vector2 MousePos(Vector2 normPos) {
        return thisCamera.ScreenToWorldPoint(normPos);
    }

    /// <summary>
    /// Uses the snapped x, not the stored unsnapped position.
    /// </summary>
    public virtual Vector2 CameraParalaxPosition() {
        return new Vector2(currentRealXPos, transform.position.y);
    }

}
