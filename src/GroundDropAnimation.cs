using UnityEngine;
using System.Collections.Generic;
using Game.Animation;

/// <summary>
/// Drops the object under gravity until it reaches the ground height, then plays its frames once
/// and holds the last one (e.g. a carrot corpse falling over).
/// </summary>
public class GroundDropAnimation : MonoBehaviour
{
    public List<SpriteFrame> animationParts;
    public float gravity = 20;

    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public bool grounded;

    float fallSpeed;
    float timeOnGround;

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
        if (animationParts.Count > 0)
        {
            spriteRend.sprite = animationParts[0].sprite;
        }
    }

    void Update()
    {
        if (!grounded)
        {
            // Lands on the platform it belongs to, else on the default ground height.
            var platformManager = GetComponentInParent<PlatformManager>();
            float groundY = platformManager ? platformManager.transform.position.y : GroundSpriteCreator.groundYPosition;

            fallSpeed += gravity * Time.deltaTime;
            Vector3 pos = transform.position;
            pos.y -= fallSpeed * Time.deltaTime;
            if (pos.y <= groundY)
            {
                pos.y = groundY;
                grounded = true;
            }
            transform.position = pos;
            return;
        }

        timeOnGround += Time.deltaTime;
        float passedTime = timeOnGround;
        Sprite currentSprite = null;
        for (int i = 0; i < animationParts.Count && passedTime >= 0; i++)
        {
            passedTime -= animationParts[i].length;
            currentSprite = animationParts[i].sprite;
        }
        if (currentSprite != null)
        {
            spriteRend.sprite = currentSprite;
        }
    }
}
