/*
 * Keeps a UI element scaled to the game camera multiplier. Awake caches the child Image, this
 * RectTransform, its starting anchored position and the parent CanvasScaler, and Update rescales
 * every frame. With a constant-pixel-size canvas it scales uniformly by the multiplier and shifts
 * the anchored position to compensate for the growth. Otherwise it builds a scale from the
 * sprite's pixel width, the reference resolution and the screen width.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CanvasPixelPerfect : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rectTransform;

    [HideInInspector]
    public Image image;
    [HideInInspector]
    public int spriteWidth;
    [HideInInspector]
    public Vector2 anchoredPos;

    [HideInInspector]
    public CanvasScaler canvasScaler;

    private void Awake()
    {
        image = GetComponentInChildren<Image>();
        spriteWidth = (int)image.sprite.Width();

        rectTransform = transform as RectTransform;
        anchoredPos = rectTransform.anchoredPosition;

        canvasScaler = GetComponentInParent<CanvasScaler>();
    }

    private void Update()
    {

        if (canvasScaler.uiScaleMode == CanvasScaler.ScaleMode.ConstantPixelSize)
        {
            // Before the anchor shift below, the multiplier alone scales the rect around its
            // pivot.
            rectTransform.localScale = Vector3.one * OrthoSize.gameCameraMulti;

            // The rect grows by sizeDelta * (m - 1), and half of that growth is added to the
            // cached position, with y negated. For example, sizeDelta (100, 40) with m = 2 gives
            // delta (50, -20).
            Vector2 delta = rectTransform.sizeDelta / 2 * (OrthoSize.gameCameraMulti - 1f);
            delta.y = -delta.y;

            rectTransform.anchoredPosition = delta + anchoredPos;
        }
        else
        {
            Vector2 referenceResolution = canvasScaler.referenceResolution;
            float spriteWidthInReferenceResolution = image.rectTransform.sizeDelta.x / referenceResolution.x;
            float spriteWidthInPixels = OrthoSize.gameCameraMulti * image.sprite.rect.width / referenceResolution.x;

            // Divides the multiplied sprite pixel width by the image's on-reference width, then by
            // the screen-to-reference width ratio, so a wider screen yields a smaller local scale.
            rectTransform.localScale = Vector3.one * spriteWidthInPixels / spriteWidthInReferenceResolution / (Screen.width / referenceResolution.x);
        }

    }
}
