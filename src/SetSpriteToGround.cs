/*
 * Snaps an object's y to a ground line, lowered by a number of 1/16-unit pixels. The line is the y
 * of a PlatformManager parent if one exists, otherwise GroundSpriteCreator.groundYPosition. The
 * component snaps once on Awake and then removes itself, and it also re-snaps whenever editor
 * gizmos draw. The static overloads do the same for any transform or sprite.
 */
using UnityEngine;

public class SetSpriteToGround : MonoBehaviour
{
    public const float pixelSize = 0.0625f;
    [SerializeField] public int pixelOffset = 0;
    [SerializeField] public bool usePivot;
    public static int i = 0;

    public static void CallOnSprite(Transform trans, int pixelsDown)
    {
        if (trans == null)
        {
            return;
        }
        var platformManager = trans.gameObject.GetComponentInParent<PlatformManager>();
        float yPos = platformManager ? platformManager.transform.position.y : GroundSpriteCreator.groundYPosition;
        var localPos = trans.transform.position.y;

        trans.transform.SetY(yPos - pixelsDown * pixelSize);
    }

    public static void CallOnSprite(SpriteRenderer spriteRend, int pixelsDown = 0)
    {
        if (spriteRend == null)
        {
            return;
        }

        var platformManager = spriteRend.gameObject.GetComponentInParent<PlatformManager>();
        float yPos = platformManager ? platformManager.transform.position.y : GroundSpriteCreator.groundYPosition;
        // This is the distance from the pivot down to the sprite's bottom, so the lowest edge, not
        // the pivot, lands on the ground. A pivot 0.5 above the bottom puts the transform at
        // ground + 0.5.
        var localPos = spriteRend.transform.position.y - spriteRend.bounds.min.y;

        spriteRend.transform.SetY(yPos + localPos - pixelsDown * pixelSize);
    }

    void Awake()
    {
        SetSprite();

        Destroy(this);
    }

    private void SetSprite()
    {
        var spriteRend = GetComponent<SpriteRenderer>();
        // In pivot mode, or when there is no sprite to measure, the transform itself is put on the
        // line.
        if (usePivot || spriteRend == null)
        {
            var platformManager = GetComponentInParent<PlatformManager>();
            float yPos = platformManager ? platformManager.transform.position.y : GroundSpriteCreator.groundYPosition;

            transform.SetY(yPos - pixelOffset * pixelSize);
        }
        else
        {
            CallOnSprite(GetComponent<SpriteRenderer>(), pixelOffset);
        }
    }

    private void OnDrawGizmos()
    {
        SetSprite();
    }
}
