/*
 * Ground range highlight: SetRange puts the end flags at plus and minus range and stretches the
 * middle sprite between them. Setting alpha tints every child sprite white at that alpha and shows
 * the object; FixedUpdate fades it at maxDelta per second, waiting 0.05 s after any rise, and
 * hides it at zero. LateUpdate pins z and follows the flag manager's height.
 */
using UnityEngine;
using UnityEngine.UI;

public class HilightManager : RangeIndicator
{
    [HideInInspector]
    public SpriteRenderer[] childrenSpriteRenderers;

    [SerializeField]
    public SpriteRenderer leftFlag;
    [SerializeField]
    public SpriteRenderer rightFlag;
    [SerializeField]
    public SpriteRenderer middleHighlight;
    [HideInInspector]
    public const float zPos = -1.31f;

    public float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            Color col = Color.white;

            if (value > _alpha)
            {
                // The short hold lets repeated Activate calls keep the highlight fully visible.
                waitTill = Time.fixedTime + 0.05f;
            }
            col.a = _alpha = value;

            foreach (var i in childrenSpriteRenderers)
            {
                i.color = col;
            }

            gameObject.SetActive(true);
        }
    }

    [HideInInspector]
    public float _alpha;

    [HideInInspector]
    public float ppu;

    [SerializeField]
    public float maxDelta = 1;

    [HideInInspector]
    public float waitTill;

    void Awake()
    {
        childrenSpriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        ppu = middleHighlight.sprite.pixelsPerUnit;
        alpha = 0;
    }

    void FixedUpdate()
    {
        if (Time.fixedTime < waitTill)
        {
            return;
        }

        // Each write goes through the setter; with the default maxDelta of 1 a full alpha fades
        // out in one second.
        if ((alpha -= maxDelta * Time.deltaTime) <= 0)
        {
            gameObject.SetActive(false);
        }
    }
    void LateUpdate()
    {
        Vector3 pos = transform.position;
        pos.z = zPos;
        if (flagManager != null)
        {
            pos.y = flagManager.transform.position.y;
        }
        transform.position = pos;
    }

    public override void SetRange(float range)
    {
        leftFlag.transform.localPosition = new Vector3(-range, 0);
        rightFlag.transform.localPosition = new Vector3(range, 0);
        // range / (1 / ppu) * 2 equals range * ppu * 2, so a sprite one pixel wide spans 2 * range
        // units, from -range to range; range 5 with ppu 100 gives scale 1000.
        middleHighlight.transform.localScale = new Vector3(range / (1 / ppu) * 2, 1, 1);
        middleHighlight.transform.localPosition = new Vector3(0, 0, 0.01f);
    }
    public override void Activate()
    {
        alpha = 1;
    }
}
