/*
 * A drifting cloud that fades and scales along two curves over lifeTime and is destroyed at its
 * end; each grown bunny it touches gains a baby spawned at its position, once per bunny.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.AI;

public partial class SpecialFart : MonoBehaviour
{
    [HideInInspector]
    public List<Health> splitBunnies;

    public float lifeTime;
    public Vector2 moveSpeed;
    // fart fades in:

    public AnimationCurve alphaCurve;

    public AnimationCurve scaleCurve ;
    [HideInInspector]
    public float startTime;
    [HideInInspector]
    public SpriteRenderer spriteRend;

    [HideInInspector]
    public Rigidbody2D rigidBod;

    [HideInInspector]
    public Vector3 originalScale;

    public SpecialFart()
    {
        // Constructor defaults; values serialized in the Inspector are applied afterwards and
        // replace them.
        moveSpeed = new Vector2(4, 0);
        lifeTime = 5;
    }

    void Start()
    {
        startTime = Time.time;
        spriteRend = GetComponentInChildren<SpriteRenderer>();
        rigidBod = GetComponent<Rigidbody2D>();
        splitBunnies = new List<Health>();

        originalScale = spriteRend.transform.localScale;
        rigidBod.velocity = moveSpeed;
        // Destroy is scheduled here, so the curves only get inputs from 0 up to about 1.
        Destroy(gameObject, lifeTime);

    }
    public void Update()
    {
        
        // lifeTime 5 with 2.5 s elapsed evaluates both curves at 0.5.
        float normalisedTime = (Time.time - startTime) / lifeTime;
        spriteRend.SetAlpha(alphaCurve.Evaluate(normalisedTime));
        spriteRend.transform.localScale = originalScale * scaleCurve.Evaluate(normalisedTime);
    }


    public void OnTriggerEnter2D(Collider2D coll)
    {
        Health hp = coll.GetComponent<Health>();
        if (hp != null && !splitBunnies.Contains(hp) && hp.ageHandler.stage == BunnyStage.Grown)
        {
            splitBunnies.Add(hp);
            // The new baby is listed too, so neither the parent nor the baby is split again by
            // this cloud.
            splitBunnies.Add(BunnyManager.SpawnNew(hp.transform.position, BunnyStage.Baby));
        }
    }

}
