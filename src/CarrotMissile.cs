using Game.STATICS;
using UnityEngine;
using UnityEngine.Events;
using Game.AI;
using Game.Audio;

public class CarrotMissile : MonoBehaviour
{
    public float inAirSpeed;
    public float gravity;
    public float inGroundGravity = -500 / 300f;
    public Rect attackRect;
    public float dropAngle;

    [HideInInspector]
    public float velocity;
    [HideInInspector]
    public bool reachedGround;
    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public float currentGravity;
    [HideInInspector]
    public Vector3 direction;

    void Awake()
    {
        reachedGround = false;
        velocity = inAirSpeed;
        currentGravity = gravity;

        spriteRend = GetComponent<SpriteRenderer>();
        direction = GameMath.AClockWiseRotate(Vector2.down, dropAngle);

        transform.position -= direction * Random.Range(-0.25f, 0.25f);
    }

    public void Reset(float dropPos)
    {
        transform.SetXY(dropPos, OrthoSize.cameraBound.max.y + 4);

        Awake();
    }

    void FixedUpdate()
    {
        if (GroundSpriteCreator.groundYPosition > transform.position.y && !reachedGround)
        {
            reachedGround = true;
            velocity = 0;
            currentGravity = inGroundGravity;

            Vector3 min = attackRect.min;
            Vector3 max = attackRect.max;

            min += transform.position;
            max += transform.position;

            Collider2D[] cols = Physics2D.OverlapAreaAll(min, max, LayerMasks.soldierMask);

            for (int i = 0; i < cols.Length; i++)
            {
                Collider2D collider = cols[i];

                if (collider)
                {
                    UnitMovement unit = collider.GetComponent<UnitMovement>();

                    if (unit)
                    {
                        Destroy(unit.gameObject);
                        RESOURCE_PREFAB_CONSTANT_PATHS.GetSoldierToCarrotWitchPrefab().transform.position = unit.transform.position;
                    }
                }
            }

            if (cols.Length > 0)
            {
                OtherSFX.PlayWitchTransformation();
            }

            Destroy(gameObject);
        }

        velocity += currentGravity * Time.deltaTime;

        transform.position += direction * velocity * Time.deltaTime;
    }
#if UNITY_EDITOR
    public void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube((Vector3)attackRect.center + transform.position, attackRect.size);
        Gizmos.DrawLine(transform.position, transform.position + (Vector3)GameMath.AClockWiseRotate(Vector2.down, dropAngle));
    }
#endif
}
