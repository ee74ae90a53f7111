/*
 * Squeezes a line's texture vertically for one second along destroyCurve, then destroys the line
 * object. Awake disables the component, so Start and Update run only once something enables it,
 * and Start then captures the material's scale and offset.
 */
using UnityEngine;

public partial class LineDestroyAnimation : MonoBehaviour {
    [HideInInspector]
    public Material mat;
    public AnimationCurve destroyCurve;

    public const float destroyAnimLength = 1f;
    private float animationAlong;
    private Vector2 originalScale, originalOffset;

    void Awake() {
        this.enabled = false;
    }

    void Start() {
        this.animationAlong = 0f;
        this.mat = this.gameObject.GetComponent<Renderer>().material;
        this.originalScale = mat.mainTextureScale;
        this.originalOffset = mat.mainTextureOffset;
    }

    void Update() {
        animationAlong += Mathf.Clamp01(Time.deltaTime / destroyAnimLength);
        // The vertical scale is the curve value's reciprocal and the offset keeps the texture
        // centred: a curve value of 0.5 gives scale 2 and offset -0.5.
        float distOffsetScale = 1f / destroyCurve.Evaluate(animationAlong);
        mat.mainTextureScale = new Vector2(originalScale.x, distOffsetScale);
        mat.mainTextureOffset = new Vector2(originalOffset.x, (1 - distOffsetScale) / 2f);
        if (this.animationAlong > 0.999999f) {
            Object.Destroy(this.gameObject);
            return;
        }
    }
}
