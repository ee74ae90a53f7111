/*
 * Each frame, scales a RectTransform with the screen and divides its sizeDelta by the same factor,
 * so the scaled size stays at sizeDeltaAtRefrence. The factor is Screen.height over refrenceWidth.
 * With the defaults, 1200 pixels give scale 1.5 and a sizeDelta of about 33.3 by 33.3.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public partial class TextScaleWidth : MonoBehaviour {



    [SerializeField]
    public float refrenceWidth;
    [SerializeField]
    public float scaleAtRefrenceWidth;
    [SerializeField]
    public Vector2 sizeDeltaAtRefrence;

    [HideInInspector]
    public RectTransform rectTrans;

    public TextScaleWidth()
    {
        refrenceWidth = 800;
        scaleAtRefrenceWidth = 1;
        sizeDeltaAtRefrence = new Vector2(50, 50);
    }

    void Update()
    {
        Vector3 scaleAtRef = new Vector3(scaleAtRefrenceWidth, scaleAtRefrenceWidth, 1);

        float multiplier = Screen.height / refrenceWidth;

        Vector2 newSizeDelta = sizeDeltaAtRefrence;
        newSizeDelta.x = newSizeDelta.x / multiplier;
        newSizeDelta.y = newSizeDelta.y / multiplier;
        ((RectTransform)transform).sizeDelta = newSizeDelta;

        transform.localScale = scaleAtRef * multiplier;

    }
}
