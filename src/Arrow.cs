/*
 * Keeps an arrow sprite pointed along its velocity each physics step. On its first collision it
 * damages any Attackable it hit, sticks to the struck object, and removes its own rigidbody,
 * collider and script so it stays put.
 */
using UnityEngine;
using Game.AI;

public partial class Arrow : MonoBehaviour
{

    public const float zPos = 0.7f;

    Rigidbody2D rigidBod;
    Vector2 previousVel;
    [HideInInspector]
    public SpriteRenderer spriteRend;

    [HideInInspector]
    public float damage = 15;

    void Awake()
    {
        rigidBod = GetComponent<Rigidbody2D>();
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        SetAngleToVel();
        transform.SetZ(zPos);
        spriteRend.enabled = true;
    }

    void FixedUpdate()
    {
        SetAngleToVel();
    }

    /// <summary>
    /// Vector2.Angle is unsigned, so the angle is negated for rightward flight: velocity (1, 1)
    /// gives 45 and a z rotation of -45, turning an up-facing sprite clockwise. previousVel is kept
    /// because the body's velocity has already changed by the time OnCollisionEnter2D runs.
    /// </summary>
    void SetAngleToVel(){
        previousVel = rigidBod.velocity;
        float ang = Vector2.Angle(Vector2.up, previousVel);

        if(previousVel.x > 0)
        {
            ang = -ang;
        }

        transform.eulerAngles = new Vector3(0,0,ang);
    }

    void OnEnable(){
        rigidBod.velocity = previousVel;
    }

    void OnCollisionEnter2D(Collision2D coll){
        transform.SetParent(coll.transform);

        Attackable attackedMonobehaviour = coll.gameObject.GetComponent<Attackable>();

        if(attackedMonobehaviour != null)
        {
            attackedMonobehaviour.Damage(damage,previousVel);
        }else
        {
            // Only arrows that hit a non-Attackable object remove themselves, after 5 seconds.
            Destroy(gameObject, 5);
        }

        BirdSchool.MakeSound(transform.position, 4);

        rigidBod.velocity = previousVel;
        SetAngleToVel();

        Destroy(rigidBod);
        Destroy(GetComponent<Collider2D>());
        Destroy(this);
    }

}
