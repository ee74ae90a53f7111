using System.Collections;
using System.Collections.Generic;
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Main boss Ai behaviour.
/// Circles around the targeted escort unit and spawns bunnies in a attack cyclus.
/// </summary>
public partial class ShamanBossAI : MonoBehaviour
{
	/// <summary>
	/// The unit that it targets and circles around.
	/// </summary>
	public Game.AI.EscortUnit escortUnit;

	/// <summary>
	/// Movement profile timing.
	/// </summary>
	public AnimationCurve movementCurve;

	/// <summary>
	/// Speed for the flight.
	/// </summary>
	public float movementSpeed = 10;

	/// <summary>
	/// The range where the unit stops idling and intiates an attack.
	/// </summary>
	public float queenDetectionRange = 15;
	/// <summary>
	/// The height for when the boss is seeking the unit.
	/// </summary>
	public float seekingYPos = 4;
	/// <summary>
	/// The height for when the unit is spawning bunnies.
	/// </summary>
	public float attackingYPos = 8;
	Vector2 movementTarget;
	Vector3 delta;
	/// <summary>
	/// The number of bunnies spawned per attack.
	/// </summary>
	public int[] bunniesPerAttack = new int[] { 10, 15, 50, 70, 150 };
	/// <summary>
	/// The bunny attack duration. Increases the amount of bunnies per second.
	/// </summary>
	public float bunnyAttackDuration = 2;
	/// <summary>
	/// the bunny fire speed.
	/// </summary>
	public float bunnyFireSpeed = 30;
	/// <summary>
	/// The attack index. Will catch up if it runs out of bounds.
	/// </summary>
	private int currentAttackIndex = 0;
	/// <summary>
	/// The random fire angle. Smaller angle the more deltaX velocity the bunny gets.
	/// </summary>
	public float randomFireAngle = 0;
	/// <summary>
	/// Update function depending on the state.
	/// </summary>
	private UnityAction updateAction;

	/// <summary>
	/// The boss idle animation.
	/// </summary>
	public List<SpriteFrame> idleAnimation;

	/// <summary>
	/// The intial animation playing when it locks onto the unit.
	/// </summary>
	public List<SpriteFrame> intiatingAttackAnimation;

	/// <summary>
	/// The actual attack animation.
	/// </summary>
	public List<SpriteFrame> attackingAnimation;

	/// <summary>
	/// The recharge animation playing durign the recharge state.
	/// </summary>
	public List<SpriteFrame> restingAnimation;

	/// <summary>
	/// Extra vfx.
	/// </summary>
	public OneTimeAnimation wizardRechargeAnim;

	/// <summary>
	/// The recharge length. Timing for when the boss goes back to idle.
	/// </summary>
	public float rechargeLength = 7;

    /// <summary>
    /// The loop animation reference on itself.
    /// </summary>
    [HideInInspector]
    public LoopedAnimation loopedAnim;

    /// <summary>
    /// The time for recharge end.
    /// </summary>
    private float timeForRechargeEnd;
    /// <summary>
    /// Intial state.
    /// </summary>
    private void Awake()
    {
        movementTarget = (Vector2)transform.position;
        updateAction = IntiateSeek;
		loopedAnim = GetComponent<LoopedAnimation>();
    }

    /// <summary>
    /// Simple update sets the animator and launches the current updateAction.
    /// </summary>
    private void Update()
    {
		if (!escortUnit)
		{
			return;
		}

		float bossX = transform.position.x;
        float queenX = escortUnit.transform.position.x;
        float deltaX = queenX - bossX;
        // Faces the sprite toward the escort unit every frame, whatever the state.
        loopedAnim.spriteRend.flipX = deltaX > 0;

        if (updateAction != null)
        {
            updateAction();
        }

        UpdateMovement();
    }

    /// <summary>
    /// Generic movement update.
    /// </summary>
    private void UpdateMovement()
    {
        Vector2 pos = transform.position;
        // Speed follows movementCurve evaluated on absolute time, not on the time spent in the
        // state.
        pos = Vector2.MoveTowards(pos, movementTarget, movementCurve.Evaluate(Time.time) * movementSpeed * Time.deltaTime);
        transform.SetXY(pos);
    }

    /// <summary>
    /// Idle animation set and seek function.
    /// </summary>
    private void IntiateSeek()
    {
        updateAction = UpdateQueenSeek;
        loopedAnim.SetAnimationParts(idleAnimation);
    }

    /// <summary>
    /// Check the distance of the unit and inteiates an attack if it is close enough.
    /// </summary>
    private void UpdateQueenSeek()
    {
        float bossX = transform.position.x;
        float queenX = escortUnit.transform.position.x;
        float deltaX = queenX - bossX;
        loopedAnim.spriteRend.flipX = deltaX > 0;

        float absX = Mathf.Abs(deltaX);
        if (absX < queenDetectionRange)
        {
            IntiateAttack();
        }
        else
        {
            movementTarget = new Vector2(escortUnit.transform.position.x, seekingYPos);
        }
    }

    /// <summary>
    /// Sets the animation and the position to circle around the unit.
    /// </summary>
    private void IntiateAttack()
    {
        loopedAnim.SetAnimationParts(intiatingAttackAnimation);
        updateAction = UpdateAttack;
        // A random horizontal offset of up to 4 keeps attack positions from being identical.
        movementTarget = new Vector2(escortUnit.transform.position.x + Random.Range(-4f, 4f), attackingYPos);
    }

    /// <summary>
    /// Update the attack: Move to position and launch the fireSequence coroutine.
    /// </summary>
    private void UpdateAttack()
    {
        // updateAction is cleared so the sequence starts only once; IntiateRecharge sets it again.
        if (Vector2.Distance(transform.position, movementTarget) < 2)
        {
            updateAction = null;
            StartCoroutine(FireSequence());
        }
    }

    /// <summary>
    /// One attack. If the boss isn't able to spawn all bunnies per attack in the duration.
    /// The subsequent attacks catches up for the time the boss was inscapable enough to spawn bunnies.
    /// </summary>
    IEnumerator FireSequence()
    {
        loopedAnim.SetAnimationParts(attackingAnimation);
		Game.Audio.UnitVoiceAudio.PlayBossAttack(transform.position.x);
        // The index stops at the last entry, so every later attack repeats the largest count.
        int amountPerAttack = bunniesPerAttack[currentAttackIndex];
		if (currentAttackIndex < bunniesPerAttack.Length - 1)
        {
            currentAttackIndex += 1;
        }
        // Example: 10 bunnies over 2 seconds gives one every 0.2 s.
        float timeBetweenBunnies = bunnyAttackDuration / amountPerAttack;
        float startTime = Time.time;
		int bunnyCounter = 0;
		for (int i = 0; i < amountPerAttack; i++)
		{
			// Spawns by elapsed time rather than by loop count, so slow frames are made up with
			// several spawns in one iteration.
			int bunnyShouldHaveBeenSpawned = Mathf.Min((int)((Time.time - startTime) / timeBetweenBunnies), amountPerAttack);
			if (escortUnit)
			{
				// If the unit is gone, the last stored direction is reused.
				delta = escortUnit.transform.position - transform.position;
			}
            while (bunnyCounter < bunnyShouldHaveBeenSpawned)
            {
                BunnyManager.SetRandomRace();
                Game.AI.Health bunny = BunnyManager.SpawnNew(transform.position, BunnyManager.GetRandomAge());
                if (bunny) bunny.rigidBod.velocity = GameMath.AClockWiseRotate(delta.normalized * bunnyFireSpeed, Random.Range(-randomFireAngle, randomFireAngle));
                bunnyCounter += 1;
            }
            if (bunnyCounter >= amountPerAttack)
            {
                break;
            }
            yield return new WaitForSeconds(timeBetweenBunnies);
        }
        IntiateRecharge();
    }

    /// <summary>
    /// Recharge state.
    /// </summary>
    private void IntiateRecharge()
    {
        updateAction = UpdateRecharge;

        timeForRechargeEnd = Time.time + rechargeLength;
        movementTarget.y = seekingYPos;
        loopedAnim.SetAnimationParts(restingAnimation);

    }

    /// <summary>
    /// Wait and then go back to seek state.
    /// </summary>
    void UpdateRecharge()
    {
        // Starts the recharge effect once the remaining time drops below its length minus 0.1, so
        // it ends near the return to seek.
        if (timeForRechargeEnd - Time.time < wizardRechargeAnim.length - 0.1f && !wizardRechargeAnim.isPlaying)
        wizardRechargeAnim.Play();

        if (Time.time > timeForRechargeEnd)
        {
            IntiateSeek();
        }
    }

    /// <summary>
    /// Draw the different Y levels.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
        float x = transform.position.x;
        Gizmos.color = Color.green;
        Gizmos.DrawLine(new Vector3(x - 5, seekingYPos), new Vector3(x + 5, seekingYPos));
        Gizmos.color = Color.green;
        Gizmos.DrawLine(new Vector3(x - 5, attackingYPos), new Vector3(x + 5, attackingYPos));
    }
}
