/*
 * Scales the object with screen height, in edit mode too. With refrenceHeight 600 and
 * scaleAtRefrenceHeight 1, a 900-pixel-high screen gives scale 1.5.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextScaleHeight : MonoBehaviour {

    [SerializeField]
    public float refrenceHeight =600;
    [SerializeField]
    public float scaleAtRefrenceHeight = 1;

    [HideInInspector]
    public RectTransform rectTrans;

    void Awake()
    {
        rectTrans = (RectTransform)transform;
    }

    void Update()
    {
        Vector3 scaleAtRef = new Vector3(scaleAtRefrenceHeight, scaleAtRefrenceHeight, 1);

        float multiplier = Screen.height / refrenceHeight;

        transform.localScale = scaleAtRef * multiplier;
        
    }
}
