/*
 * Shows a side sprite for a ManualSpring, flipped to the side set by the spring's push direction,
 * and each frame swaps in the sprite listed for how far the arm is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class SideSpring : MonoBehaviour
{

    [System.Serializable]
    public class SpriteAtAngle
    {
        public float angle;
        public Sprite sprite;
    }

    [HideInInspector]
    public ManualSpring manualSpring;
    [HideInInspector]
    public SpriteRenderer spriteRend;



    public List<SpriteAtAngle> spritesAtAngle;
    // Use this for initialization
    void Start()
    {
        manualSpring = transform.parent.GetComponentInChildren<ManualSpring>();

        Vector3 vec = manualSpring.pushVector();
        spriteRend = GetComponent<SpriteRenderer>();

        SetSide(vec.x > 0);
    }

    private void LateUpdate()
    {
        SpriteAtAngle selectedSprite = spritesAtAngle[0];

        // 90 when the arm is closed, falling as it opens; the loop takes the first entry whose
        // angle is above it, else the last, so entries must be ascending and the list non-empty,
        // e.g. with 30, 60, 100 a closed arm picks 100 and one 60 degrees open picks 60.
        float angleToUse = 90 - Mathf.Abs(manualSpring.arm.transform.eulerAngles.z - manualSpring.closedRotation);

        for (int i = 0; i < spritesAtAngle.Count; ++i)
        {
            selectedSprite = spritesAtAngle[i];
            if (angleToUse < selectedSprite.angle)
            {
                break;
            }
        }
        spriteRend.sprite = selectedSprite.sprite;
    }



    /// <summary>
    /// left is true when the push points to +x; the sprite then stays unflipped at negative local
    /// x.
    /// </summary>
    private void SetSide(bool left)
    {
        spriteRend.flipX = !left;
        if (left)
        {
            transform.SetLocalX(-Mathf.Abs(transform.localPosition.x));
        }
        else
        {
            transform.SetLocalX(Mathf.Abs(transform.localPosition.x));
        }
    }




}
