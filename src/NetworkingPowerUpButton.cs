using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetworkingPowerUpButton : Button
{
    public static LineViewer lineViewer;
    public NetworkingPowerUp powerUp;
    public Transform hueObject;
    public SpriteRenderer loadingBar;
    public float visualizerY = 6.5f;
    public KeyCode powerupKey = KeyCode.Alpha1;

    public bool stickToMouse;
    public bool scaleHue = true;
    public bool tintHueWithBGColor;

    /// <summary>
    /// Shared by every button so a background colour change can reach all of them; Awake adds each
    /// button and OnDestroy removes it.
    /// </summary>
    public static List<NetworkingPowerUpButton> instances;

    public static void TryToTintHues(Color col)
    {
        if (instances == null)
            return;

        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].tintHueWithBGColor)
            {
                // Takes only the first SpriteRenderer under hueObject (hidden until a drag), and
                // hueObject must be assigned on every button that tints.
                var sprite = instances[i].hueObject.GetComponentInChildren<SpriteRenderer>(true);
                if (sprite)
                {
                    Debug.Log(sprite.sprite.name, sprite.gameObject);
                    sprite.color = col;
                }
            }
        }
    }



    float fullLoadScale;

    public override void Awake()
    {
        base.Awake();

        if (instances == null)
            instances = new List<NetworkingPowerUpButton>();

        instances.Add(this);
    }

    public void OnDestroy()
    {
        instances.Remove(this);
    }

    void Start()
    {
        // Read once at Start, so the full cooldown bar height is whatever scale the prefab was
        // authored with.
        fullLoadScale = loadingBar.transform.localScale.y;

        hueObject.gameObject.SetActive(false);

        // One line viewer is shared by all buttons, created by the first button to start and
        // parented next to it.
        if (lineViewer == null)
        {
            lineViewer = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetLineViewer().GetComponent<LineViewer>();
            lineViewer.transform.SetParent(transform.parent);
            lineViewer.gameObject.SetActive(false);
        }
    }

    public void SetPowerUp(NetworkingPowerUp powerUp)
    {
        this.powerUp = powerUp;
        text.text = Description();
        // Enemy side power-ups show the hue at 0.6 size even before they are dragged.
        if (powerUp.OnEnemySide())
            hueObject.transform.localScale = Vector3.one * .6f;
    }

    bool held;

    public void Update()
    {
        // Input and cooldown display freeze while the pre-game screen is up or the game is paused.
        if (PreGameScreen.instance || PauseScript.Paused)
            return;

        if (powerUp != null)
        {
            NormalizedCdDisplayer(powerUp.NormalizedCD());
            if (held)
            {
                Vector2 mousePos = UnitControl.mousePos;
                // Unless stickToMouse is set, the preview stays on the fixed visualizerY line and
                // follows only the mouse's x.
                Vector2 mouseYPos = new Vector2(mousePos.x, stickToMouse ? mousePos.y : visualizerY);
                Vector2 localPos = (Vector2)BGPlayerVisualizer.InLocalBGSpace(mouseYPos);
                lineViewer.pos2 = localPos;
                lineViewer.transform.position = mouseYPos;
                if (powerUp.OnEnemySide())
                {
                    // Enemy side previews are drawn at the position mapped into the background's
                    // local space, while the line runs from the mouse.
                    hueObject.transform.position = localPos;
                    if (scaleHue)
                        hueObject.transform.localScale = Vector3.one * .6f;
                    else
                        hueObject.transform.localScale = Vector3.one;
                }
                else
                {
                    hueObject.transform.position = mouseYPos;
                    hueObject.transform.localScale = Vector3.one;
                }
            }

            if (Input.GetKeyDown(powerupKey))
            {
                Clicked();
            }

            if (Input.GetKeyUp(powerupKey))
            {
                // Releasing the key ends a hold started by the key, which purchases the power-up
                // the same way a mouse release does.
                if (held)
                    UnSelected();
            }
        }
    }

    public override void Clicked()
    {
        // Only a purchasable power-up starts a hold; base.Clicked still runs either way.
        if (powerUp.Purchasable())
        {
            held = true;
            if (powerUp.OnEnemySide())
                lineViewer.gameObject.SetActive(true);

            NetworkingPowerUpTrash.SetTrashEnabled(true);
            hueObject.gameObject.SetActive(true);
        }

        base.Clicked();
    }

    public override void OnRelease()
    {
        if (held)
        {
            held = false;
            if (powerUp.OnEnemySide())
                lineViewer.gameObject.SetActive(false);

            NetworkingPowerUpTrash.SetTrashEnabled(false);
            hueObject.gameObject.SetActive(false);

            // trashed always returns false here, so releasing a hold always attempts the purchase.
            if (!NetworkingPowerUpTrash.trashed)
                powerUp.TryPurchase();
        }
        base.OnRelease();
    }

    public override void UnSelected()
    {
        OnRelease();
        base.UnSelected();
    }

    public void NormalizedCdDisplayer(float norm)
    {
        // A norm of 1 shows the full bar and 0 hides it.
        loadingBar.transform.SetYScale(fullLoadScale * norm);
    }

    public override string Description()
    {
        if (powerUp != null)
            return powerUp.Description();
        return string.Empty;
    }
}
