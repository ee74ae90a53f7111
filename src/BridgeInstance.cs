/*
 * Builds a bridge's visuals from a start sprite, repeated middle sprites and an end sprite laid
 * end to end, then fits the BoxCollider2D over them. In the editor it rebuilds every Update. In
 * play mode it builds once in Start and removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BridgeInstance : MonoBehaviour {

    [Range(0, 15)]
    public int size;
    public BridgeSprites bridgeSprites;
    float excess;
    [HideInInspector]
    public BoxCollider2D boxColl;

    void Start() {
        boxColl = GetComponent<BoxCollider2D>();

        if (Application.isPlaying) {
            // Destroy takes effect at the end of the frame, so UpdateBridge still runs once.
            Destroy(this);
            UpdateBridge();
            return;
        }
    }

    // Update is called once per frame
    void Update() {
        UpdateBridge();
    }

    public void UpdateBridge() {
        transform.DestroyAllChildrenImmideate();
        // Size 3 gives 5 sprites: index 0 the start, 1 to 3 repeated, 4 the end.
        SpriteRenderer[] renderer = new SpriteRenderer[size + 2];
        for (int i = 0; i < renderer.Length; i++) {
            renderer[i] = new GameObject("RepeatedSprite " + i.ToString()).AddComponent<SpriteRenderer>();
            renderer[i].gameObject.layer = gameObject.layer;
            renderer[i].sprite = bridgeSprites.repeatedSprite;
            renderer[i].transform.SetParent(transform, false);
        }
        renderer[0].sprite = bridgeSprites.firstSprite;
        renderer[renderer.Length - 1].sprite = bridgeSprites.EndSprite;
        Vector3 offset = Vector3.zero;
        // Each sprite is placed at the previous one's far edge: the right edge at positive x
        // scale, the left edge when mirrored. After the loop, offset.x is the outer edge of the
        // last sprite.
        for (int i = 0; i < renderer.Length; i++) {
            renderer[i].transform.localPosition = offset;
            if (transform.localScale.x > 0) {
                offset.x = renderer[i].LocalBound1D().max;
            }
            else {
                offset.x = renderer[i].LocalBound1D().min;
            }
        }

        Bound1D bound;

        // The collider spans from the first sprite's near edge to the last sprite's outer edge.
        // Excess is how far the first sprite reaches behind the origin.
        if (transform.localScale.x > 0) {
            bound = new Bound1D(renderer[0].LocalBound1D().min, offset.x);
            excess = Mathf.Abs(bound.min);
        }
        else {
            bound = new Bound1D(offset.x, renderer[0].LocalBound1D().max);
            excess = Mathf.Abs(bound.max);
        }

        boxColl.SetLocalBound1D(bound);
    }

    public float SizeOfRepeatedSprite() {
        return bridgeSprites.repeatedSprite.Width();
    }

    public float WidthWithXRepeated(int x) {
        // Width with x repeated pieces, less the start sprite's part behind the origin.
        return bridgeSprites.firstSprite.Width() + bridgeSprites.EndSprite.Width() + bridgeSprites.repeatedSprite.Width() * x - excess;
    }

    [System.Serializable]
    public class BridgeSprites {
        public Sprite firstSprite;
        public Sprite repeatedSprite;
        public Sprite EndSprite;
    }
}
