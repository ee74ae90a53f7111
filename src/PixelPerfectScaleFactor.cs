/*
 * Sets this object's CanvasScaler scale factor every frame from the game camera multiplier,
 * optionally shifted by multiDelta and reduced by one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PixelPerfectScaleFactor : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rectTransform;

    [HideInInspector]
    public Image image;
    [HideInInspector]
    public int spriteWidth;

    [HideInInspector]
    public CanvasScaler canvasScaler;

    [SerializeField]
    public float multiDelta = 0;

    [SerializeField]
    public bool withScaleCorrection = true;

    private void Awake()
    {
        canvasScaler = GetComponent<CanvasScaler>();
    }

    private void Update()
    {
        float effectiveOrthoSize = OrthoSize.gameCameraMulti;

        if (withScaleCorrection)
        {
            effectiveOrthoSize += multiDelta;
            // With correction and delta 0, multiplier 3 gives 2 and 2 gives 1. Multiplier 1 gives
            // 0.5 instead of 0.
            if (effectiveOrthoSize == 1f)
                effectiveOrthoSize = 0.5f;
            else
                effectiveOrthoSize -= 1f;
        }

        canvasScaler.scaleFactor = effectiveOrthoSize;
    }
}
