/*
 * Pans the map camera from axis input or a mouse drag, snapping it to a pixel grid each physics
 * step. Clicked stores the cursor's offset and sets held, and FixedUpdate then follows the cursor
 * until OnRelease clears held.
 */
using UnityEngine;

public class MapCamera : Button {
    public static MapCamera instance;

    [HideInInspector]
    public bool held;

    [SerializeField]
    public float speed;

    public override void Awake() {
        instance = this;
        base.Awake();
    }

    public override void Start() {
        base.Start();
        Time.timeScale = 1;
    }

    void FixedUpdate() {
        if(LevelWindow.level != null) return;
        Vector3 pos;

        if(!held) {
            pos = transform.position;
            // Axis input is negated, so the camera moves opposite to the pressed direction.
            Vector2 offset = -new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            pos += (Vector3)offset * speed * Time.deltaTime;
        } else {
            pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = transform.position.z;
            pos -= (Vector3)clickOffset;
        }
        // Subtracting the remainder snaps toward zero: with spacing 0.25, x 1.3 becomes 1.25 and x
        // -1.3 becomes -1.25.
        pos.x -= pos.x % OrthoSize.gameCameraDistanceBetweenPixels;
        pos.y -= pos.y % OrthoSize.gameCameraDistanceBetweenPixels;
        transform.position = pos;
    }

    public override void Clicked() {
        base.Clicked();
        Vector2 clickPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        clickOffset = clickPosition - (Vector2)transform.position;
        held = true;
    }

    public override void OnRelease() {
        // Unity's overloaded equality makes this true once the object has been destroyed.
        if(this == null)return;
        base.OnRelease();
        held = false;
    }

    public override void UnSelected() {
        OnRelease();
    }

    public override AudioClip SoundToPlay() {
        return null;
    }

    public void LoadStartScreen() {
        LevelLoader.LoadLevel(LevelLoader.LevelName.StartScreen);
    }
}
