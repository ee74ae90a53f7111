/*
 * Makes a book float after its wizard. It finds the WizardControlScript among its parents and
 * detaches itself. Each physics step it adds velocity toward an offset point beside the wizard,
 * mirrored when the wizard sprite is flipped, and turns to face the wizard.
 */
using UnityEngine;

public partial class WizardBookScript : MonoBehaviour
{
    public float movementForce;
    public Vector2 offset;

    WizardControlScript wizardControl;
    Rigidbody2D rigidBod;
    SpriteRenderer spriteRend;

    void Start()
    {
        wizardControl = GetComponentInParent<WizardControlScript>();
        rigidBod = this.GetComponent<Rigidbody2D>();
        // Runs after the parent lookup above, which needs the book to still be a child.
        transform.SetParent(null);

        spriteRend = GetComponent<SpriteRenderer>();
    }
    void FixedUpdate()
    {
        Vector2 currentPos = rigidBod.position;
        Vector2 wizardPos = wizardControl.transform.position;

        Vector2 wizardOffset = offset;

        if (wizardControl.spriteRend.flipX)
        {
            wizardOffset.x = -wizardOffset.x;
        }

        Vector2 targetPosition = wizardPos + wizardOffset;

        Vector2 directionToTarget = targetPosition-currentPos;

        // Beyond one unit the push is full strength; closer in it shrinks with distance, e.g. 0.5
        // units away gives half.
        if (directionToTarget.magnitude > 1)
        {
            directionToTarget.Normalize();
        }

        Vector2 movementForce = directionToTarget * this.movementForce*Time.fixedDeltaTime;
        rigidBod.velocity += (movementForce);

        spriteRend.flipX = wizardPos.x - currentPos.x < 0;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        WizardControlScript wizardControl = GetComponentInParent<WizardControlScript>();
        Vector2 wizardPos = wizardControl.transform.position;

        Vector2 wizardOffset = offset;

        Vector2 targetPosition = wizardPos + wizardOffset;

        Gizmos.DrawWireSphere(targetPosition,0.8f);
    }
}
