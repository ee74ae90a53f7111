/*
 * A biting spike that kills each rabbit entering its trigger, turning its bite animation toward
 * that rabbit and replaying it. For multiplayer it offers a copy without collider or script, only
 * when no parent has a Rigidbody2D.
 */
using UnityEngine;

public class SpikeBiter : MultiplayerCopyable
{



    LoopedPartAnimation biterAnimation;


    

    

    public virtual void Start()
    {
        base.Start();
        biterAnimation = GetComponentInChildren<LoopedPartAnimation>();
        this.OnDrawGizmosSelected();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {

        if (coll.CompareTag("Rabbit"))
        {
            Game.AI.Health rab = coll.GetComponent<Game.AI.Health>();


            Vector2 vec = rab.transform.position - transform.position;

            // Signed angle from straight up to the rabbit, so the animation's up axis faces it.
            float zPoint = Vector2.SignedAngle(Vector2.up, vec);

            biterAnimation.transform.SetZRot(zPoint);
            biterAnimation.Restart();
            rab.Kill();
        }

    }

    public override GameObject GetVisualCopy()
    {
        // The copy loses its collider and this script, so it shows the biter but never kills.
        GameObject innactiveGrappback = Instantiate(this.gameObject);
        innactiveGrappback.transform.position = transform.position;

        Destroy(innactiveGrappback.GetComponent<Collider2D>());
        Destroy(innactiveGrappback.GetComponent<SpikeBiter>());

        return innactiveGrappback;
    }

    public override bool ShouldBeCopied()
    {
        return !GetComponentInParent<Rigidbody2D>();
    }

    /// <summary>
    /// Once the animation is known, moves this object onto the animation and zeroes the animation's
    /// local offset; Start calls it after finding the animation, so this also runs at play start.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (!biterAnimation)
            biterAnimation = GetComponent<LoopedPartAnimation>();
        else
        {
            transform.position = biterAnimation.transform.position;

            biterAnimation.transform.localPosition = Vector3.zero;
        }

    }

}
