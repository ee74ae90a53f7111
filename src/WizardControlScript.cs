/*
 * Caches the wizard's renderer, animation parts and child book animation in Awake, before any
 * Start, so WizardBookScript can read spriteRend. Hide disables the ArrowBounceScript, plays the
 * Dissapear part and sets hiding, after which each physics step lifts the wizard 5 units per
 * second.
 */
using UnityEngine;
using Game.Animation;

[RequireComponent(typeof(Game.Animation.SpriteAnimation))]
public class WizardControlScript : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public LoopedPartAnimation bookAnim;
    [HideInInspector]
    public Game.Animation.SpriteAnimation spriteAnim;
    [HideInInspector]
    public Game.Animation.AnimationPart wizardDissapear;

    [HideInInspector]
    public bool hiding = false;

    // Use this for initialization
    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();

        spriteAnim = this.GetComponent<Game.Animation.SpriteAnimation>();
        if (spriteAnim)
        {
            wizardDissapear = spriteAnim.GetID("Dissapear");
        }

        bookAnim = GetComponentInChildren<LoopedPartAnimation>();
    }

    void FixedUpdate()
    {
        if (hiding)
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step.
            transform.position += (Vector3)Vector2.up * 5 * Time.deltaTime;
        }
    }

    public void Hide()
    {
        hiding = true;

        GetComponent<ArrowBounceScript>().enabled = false;
        spriteAnim.TryPlayAnimationPart(wizardDissapear);
    }

}
