/*
 * A button that fades an explanation bubble in while hovered and out otherwise. Awake takes the
 * bubble's CanvasGroup from the children, or from GetTextHoverExplenation placed at local zero,
 * and sets its text to intialText.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageOnMouseOver : BasicButton {

    private CanvasGroup bubbleCanvasGroup;
    public Text text;
    public SpriteRenderer spriteRend;

    public string intialText;

    private float currentAlpha;
    private bool mousingOver;



    public override void Awake() {
        base.Awake();
        this.bubbleCanvasGroup = this.GetComponentInChildren<CanvasGroup>();
        if (bubbleCanvasGroup == null) {
            this.bubbleCanvasGroup = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetTextHoverExplenation().GetComponent<CanvasGroup>();
            this.bubbleCanvasGroup.transform.SetParent(this.transform);
            this.bubbleCanvasGroup.transform.localPosition = Vector3.zero;
        }
        this.text = bubbleCanvasGroup.GetComponentInChildren<Text>();
        this.text.text = intialText;

        this.spriteRend = this.GetComponentInChildren<SpriteRenderer>();
    }

    public override void MouseOver(bool mousingOver) {
        base.MouseOver(mousingOver);
        this.mousingOver = mousingOver;
    }

    public void Update() {
        float alphaChangeSpeed = .2f;
        // Unscaled time keeps the fade running when the time scale is zero; a full fade takes 0.2
        // seconds either way.
        this.currentAlpha += (mousingOver ? Time.unscaledDeltaTime : - Time.unscaledDeltaTime)/ alphaChangeSpeed;
        this.currentAlpha = Mathf.Clamp01(currentAlpha);
        this.bubbleCanvasGroup.alpha = currentAlpha;
    }
}
