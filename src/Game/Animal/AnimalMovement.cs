/*
 * Base class for movement controllers. In Awake it caches the body, sprite renderer, box collider
 * and the required MovementManager, then registers itself with that manager. Subclasses fill in
 * Priority, Useable, OnEnter and MovementFixedUpdate.
 */
using UnityEngine;

namespace Game.Animal{
[RequireComponent(typeof(MovementManager))]
public abstract class AnimalMovement : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rigid;
    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public  BoxCollider2D box;
    [HideInInspector]
    public float timeOfNextJump;
    [HideInInspector]
    public MovementManager movementManager;

    public abstract void OnEnter();

    public abstract int Priority();

    public abstract bool Useable();

    public abstract void MovementFixedUpdate();

    /// <summary>
    /// Overrides must call base.Awake, as the subclasses here do, or the controller is never
    /// registered and its references stay null.
    /// </summary>
    public virtual void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        spriteRend = GetComponentInChildren<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        movementManager = GetComponent<MovementManager>();
        movementManager.AddMovementController(this);
    }


}
}
