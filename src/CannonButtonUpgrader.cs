/*
 * Button upgrader whose animation rests on its last frame until BulletCannon.Fire replays it,
 * stretched to the ball's flight time.
 */
using UnityEngine;
using Game.AI.Upgrades;

public class CannonButtonUpgrader : ButtonUpgrader
{
    public override void Awake()
    {
        base.Awake();

        oneTimeAnimation = GetComponent<OneTimeAnimation>();
    }

    public override void Start()
    {
        base.Start();

        // Starts at the end, so the fire animation isn't shown before the first shot.
        oneTimeAnimation.SetNormalizedTime(1f);
    }

    public void PlayFireAnimation(float timeToEnd)
    {
        oneTimeAnimation.SetAnimationLength(timeToEnd);
        oneTimeAnimation.Play();
    }

    public override void PlayUpgardeSFX()
    {

    }
}
