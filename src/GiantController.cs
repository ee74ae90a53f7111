/*
 * Drives a giant enemy that walks toward the nearest fountain, floats across pits and attacks on a
 * cooldown. Each attack kills bunnies in reach and damages the fountain, and the game ends once no
 * fountain remains. A placeholder in the scene replaces itself in Start with a prefab copy that
 * inherits its children, fountains, health and damage. Behaviour is a state machine:
 * updateFunction holds the current mode and FixedUpdate calls it each physics step, while the
 * Start methods switch modes, set animations and reset per-mode state. Started giants are also
 * kept in a shared static list ordered by x.
 */
using System.Collections.Generic;
using UnityEngine;


public class GiantController : MonoBehaviour
{
    /// <summary>
    /// Sorted ascending by x as each giant starts; each giant removes itself in OnDestroy.
    /// </summary>
    public static List<GiantController> orderedAtStartGiants;

    public const float zPos = 0.9991f;

    /// <summary>
    /// Within this x distance of the next pit the giant floats. Flight only ends beyond 3.1 units,
    /// so the giant does not flicker between modes at the edge.
    /// </summary>
    public const float distToPitForFloat = 3f;

    Rigidbody2D rigidBod;
    Collider2D coll;
    UnityEngine.Events.UnityAction updateFunction;

    [HideInInspector]
    public GiantHealth giantHealth;

    public float floatYPos;

    public float speed = 5;

    public float damageToFountainPerAttack = 20;

    public float walkingTimeBetweenAttacks = 8;
    public float fountainTimeBetweenAttacks = 5;

    public AnimationCurve attackAnimCurve;

    public float attackKillWidth = 5;
    public float attackYDist = 5;

    public float attackLength = 5;

    float timeSincePreviousAttack;

    float startYPos;

    bool fountainReached;

    public List<GiantFountain> giantFountains;

    [HideInInspector]
    public GiantFountain giantFountain;
    [HideInInspector]
    public bool attackRequested;

    public List<Game.Animation.SpriteFrame> walkingAnimation;
    public List<Game.Animation.SpriteFrame> stompingAnimation;
    public List<Game.Animation.SpriteFrame> deathAnimation;

    public List<Game.Animation.SpriteFrame> floatingDeathAnimation;
    public List<Game.Animation.SpriteFrame> floatingAnimation;
    public List<Game.Animation.SpriteFrame> stopFloatingAnimation;

    GiantSurroundCandy giantSurroundCandy;

    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public LoopedAnimation loopedAnim;
    [HideInInspector]
    public OneTimeAnimation oneTimeAnim;

    [HideInInspector]
    public bool instantiated;
    [HideInInspector]
    public bool started;

    OneTimeAnimation giantDeathAnim;

    float timeAlongAttackAnim;

    bool attackDone;

    [HideInInspector]
    public UnityEngine.Events.UnityEvent onAttackStart;

    bool playedJump;
    bool playedStomp;

    bool floatingAttackDropping;

    float previousYPos;

    Pit nextPit;

    bool floating;

    const float floatingMoveSpeed = 4;

    public void UpdateClosestFountainTarget()
    {
        // Walking the list backwards keeps RemoveAt from skipping the next entry. The Unity null
        // check also drops destroyed fountains.
        for (int i = giantFountains.Count - 1; i >= 0; i--)
        {
            if (giantFountains[i] == null)
                giantFountains.RemoveAt(i);
        }

        if (giantFountains.Count == 0)
        {
            enabled = false;

            // Before ending the game, the end screen is set with no slow-motion lead-in and 2.4
            // seconds before victory, and this giant's x is recorded as
            // BadgePerson.pointOfInterest.
            BadgePerson.EndScreenSettings endScreenSet = new BadgePerson.EndScreenSettings();
            endScreenSet.timePreSlowMo = 0f;
            endScreenSet.timePreVictory = 2.4f;

            BadgePerson.pointOfInterest = transform.position.x;
            endScreenSet.Set();

            PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.GiantFountainDestroyed);
            return;
        }

        // The nearest fountain is chosen by x only; on a tie the lower index wins because the
        // comparison is strict.
        fountainReached = false;
        float pos = transform.position.x;
        int indexP = 0;
        float minDistance = Mathf.Abs(pos - giantFountains[0].transform.position.x);
        for (int i = 1; i < giantFountains.Count; i++)
        {
            float dist = Mathf.Abs(pos - giantFountains[i].transform.position.x);
            if (minDistance > dist)
            {
                indexP = i;
                minDistance = dist;
            }
        }

        giantFountain = giantFountains[indexP];

        StartWalkingTowardsFountain();
    }

    void Awake()
    {
        rigidBod = GetComponent<Rigidbody2D>();
        coll = GetComponent<Collider2D>();

        onAttackStart = new UnityEngine.Events.UnityEvent();

        spriteRend = GetComponent<SpriteRenderer>();
        loopedAnim = gameObject.AddComponent<LoopedAnimation>();
        oneTimeAnim = gameObject.AddComponent<OneTimeAnimation>();

        giantSurroundCandy = GetComponent<GiantSurroundCandy>();

        giantHealth = GetComponent<GiantHealth>();

        Game.Audio.AudioManager.Intialize();

        if(giantSurroundCandy)
            giantSurroundCandy.enabled = false;
    }

    public void Start()
    {
        if (!instantiated)
        {
            // Only the placeholder takes this branch. It spawns the prefab giant, moves its own
            // children and settings over, then destroys itself; the copy runs the else branch in
            // its own Start.
            GiantController instGiant = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetGiant().GetComponent<GiantController>();
            instGiant.instantiated = true;
            instGiant.transform.SetParent(transform.parent);
            instGiant.transform.position = transform.position;
            transform.SetChildrenParent(instGiant.transform);

            instGiant.giantFountains = giantFountains;
            instGiant.giantHealth.health = giantHealth.health;

            instGiant.damageToFountainPerAttack = damageToFountainPerAttack;
            Destroy(gameObject);
        }
        else if (!started)
        {
            started = true;
            giantSurroundCandy.enabled = true;

            // The animation component is kept after each play so it can be reused for every attack
            // and flight animation.
            oneTimeAnim.destroyOnEnd = false;
            startYPos = transform.position.y;

            // A huge value lets the cooldown check pass from the very first step.
            timeSincePreviousAttack = 5000;
            if (giantFountains != null)
                giantFountains.AddRange(transform.parent.GetComponentsInChildren<GiantFountain>());
            else
                giantFountains = new List<GiantFountain>(transform.parent.GetComponentsInChildren<GiantFountain>());
            UpdateClosestFountainTarget();

            nextPit = Pit.GetNextPit(transform.position.x, giantFountain.transform.position.x);
            
            StartMoveTowardsFountain();

            // Maps x across CameraScript.minXPos..maxXPos onto +0.0002..-0.0002 around zPos, so
            // giants at different x draw in a stable depth order.
            transform.SetZ(zPos + GameMath.Map(transform.position.x, CameraScript.minXPos, CameraScript.maxXPos, 0.0002f, -0.0002f));

            if (orderedAtStartGiants == null)
                orderedAtStartGiants = new List<GiantController>();

            // Inserting before the first giant further right keeps the list ordered by x.
            bool inserted = false;
            for (int i = 0; i < orderedAtStartGiants.Count; i++)
            {
                if (orderedAtStartGiants[i].transform.position.x > transform.position.x)
                {
                    orderedAtStartGiants.Insert(i, this);
                    inserted = true;
                    break;
                }
            }
            if (!inserted)
                orderedAtStartGiants.Add(this);

            // Spawning close to a pit skips the take-off animation, so the giant starts already
            // afloat at floatYPos.
            if (nextPit)
            {
                Bound1D pitBound = nextPit.pitBound;
                if (pitBound.Delta(transform.position.x) < distToPitForFloat)
                {
                    StartFlyingTowardsFountainImmediate();
                }
            }

            if (giantFountain != null)
                spriteRend.flipX = transform.position.x > giantFountain.transform.position.x;
        }
    }

    void OnDestroy()
    {
        if (orderedAtStartGiants != null)
        {
            orderedAtStartGiants.Remove(this);
        }
    }

    public void AddDeathAnimation()
    {
        // Only one death animation is made per giant. It is a separate object that keeps its last
        // frame.
        if (giantDeathAnim)
            return;
        
        giantDeathAnim = (new GameObject("GiantDeathAnim")).AddComponent<OneTimeAnimation>();
        giantDeathAnim.spriteRend.flipX = spriteRend.flipX;
        giantDeathAnim.transform.position = new Vector3(transform.position.x, startYPos, transform.position.z + 0.001f + UnityEngine.Random.Range(0.001f, 0.001f));
        // A floating giant's death plays at its current height and is given a downward velocity of
        // 3 through MoveOverTime. Otherwise it plays at the ground height recorded in Start.
        if (floating)
        {
            giantDeathAnim.SetAnimation(floatingDeathAnimation);
            giantDeathAnim.gameObject.AddComponent<MoveOverTime>().vel = new Vector3(0, -3, 0);
            giantDeathAnim.transform.SetY(transform.position.y);
        }
        else
        {
            giantDeathAnim.SetAnimation(deathAnimation);
        }

        giantDeathAnim.destroyOnEnd = false;
        giantDeathAnim.Play();
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so every timer here advances
        // per physics step.
        timeSincePreviousAttack += Time.deltaTime;
        updateFunction?.Invoke();
        // The request is cleared after each step. A walking giant therefore attacks only if the
        // request is renewed on a step when its cooldown allows.
        attackRequested = false;

        if (giantFountain)
            giantFountain.GiantIncoming(transform.position.x);
    }

    void StartAttackUpdate()
    {
        timeSincePreviousAttack = 0;
        timeAlongAttackAnim = 0;

        onAttackStart.Invoke();

        attackDone = false;
        if (floating)
        {
            StartFloatingAttack();
        }
        else
        {
            StartStompingAttack();
        }
    }

    void StartStompingAttack()
    {
        // Looped walking is paused while the stomp plays once, stretched to attackLength.
        loopedAnim.enabled = false;
        oneTimeAnim.SetAnimation(stompingAnimation);
        oneTimeAnim.SetAnimationLength(attackLength);
        oneTimeAnim.Play();

        playedJump = false;
        playedStomp = false;
        updateFunction = StompingAttackUpdate;
    }

    void StompingAttackUpdate()
    {
        // along runs from 0 to 1 over attackLength seconds. The sounds and the hit are keyed to
        // animation frames 13, 23 and 26.
        timeAlongAttackAnim += Time.deltaTime / attackLength;
        float along = timeAlongAttackAnim;

        Vector3 move = transform.position;

        float animCurY = attackAnimCurve.Evaluate(along);

        if (!playedStomp && oneTimeAnim.currentFrame == 23 )
        {
            playedStomp = true;
            Game.Audio.OtherSFX.PlayGiantStomp(transform.position.x);
        }

        if (!playedJump && oneTimeAnim.currentFrame == 13)
        {
            playedJump = true;
            Game.Audio.OtherSFX.PlayGiantJump(transform.position.x);
        }

        if (oneTimeAnim.currentFrame >= 26 && !attackDone)
        {
            AttackDone();
            transform.SetY(startYPos);
        }
        // The collider rises with the attack curve, ten units per curve unit, until the hit lands,
        // then returns to the body.
        if (!attackDone)
            coll.offset = new Vector2(0, animCurY * 10f);
        else
            coll.offset = Vector2.zero;

        // After the full length the giant resumes either its fountain attacks or its walk.
        if (along > 1)
        {
            coll.offset = Vector2.zero;
            if (fountainReached)
                StartNearFountainAttackMode();
            else
                StartMoveTowardsFountain();
        }
    }

    void StartFloatingAttack()
    {
        updateFunction = FloatingAttackUpdate;

        previousYPos = 0;
        floatingAttackDropping = false;
        giantSurroundCandy.rotate = true;
    }

    void FloatingAttackUpdate()
    {
        timeAlongAttackAnim += Time.deltaTime / attackLength;
        float along = timeAlongAttackAnim;
        Vector3 move = transform.position;

        float animCurY = attackAnimCurve.Evaluate(along);
        giantSurroundCandy.SetBottom(animCurY * attackYDist);
        

        // Once the curve starts falling, this latches dropping: candy rotation stops and the
        // trails stay on for the rest of the attack.
        if (animCurY < previousYPos)
        {
            floatingAttackDropping = true;
            giantSurroundCandy.rotate = false;
        }
        else
        {
            previousYPos = animCurY;
        }

        // Adds random jitter of up to 2 units per second while hovering.
        transform.position += (Vector3)Random.insideUnitCircle * 2 * Time.deltaTime;

        if (floatingAttackDropping)
        {
            for (int i = 0; i < giantSurroundCandy.candyTrails.Length; i++)
            {
                giantSurroundCandy.candyTrails[i].enabled = true;
            }
        }

        // The hit lands at 90 percent of the attack. The attackDone check limits the stomp sound
        // to one play.
        if (along > 0.9)
        {
            if (!attackDone)
                Game.Audio.OtherSFX.PlayGiantStomp(transform.position.x);
            AttackDone();
        }

        if (along > 1)
        {
            for (int i = 0; i < giantSurroundCandy.candyTrails.Length; i++)
            {
                giantSurroundCandy.candyTrails[i].enabled = false;
            }
            giantSurroundCandy.rotate = true;
            giantSurroundCandy.Reset();
            // A floating giant that has not reached its fountain goes straight back to flight
            // without replaying the take-off.
            if (fountainReached)
                StartNearFountainAttackMode();
            else
                updateFunction = FlyTowardsFountain;
        }
    }
    
    void AttackDone()
    {
        // This guard makes the hit, kills, fountain damage and shake happen once per attack.
        if (attackDone)
            return;
        attackDone = true;

        Vector3 position = transform.position;

        // Example: attackKillWidth 5 at x 10 kills the bunnies found between x 5 and x 15.
        Bound1D bound = new Bound1D(position.x - attackKillWidth, position.x + attackKillWidth);

        Collider2D[] collidedWith = bound.CheckForObjects(LayerMasks.bunnyLayerMask, 4.5f, GroundSpriteCreator.groundYPosition);
        for (int i = 0; i < collidedWith.Length; i++)
        {
            Game.AI.Health health = collidedWith[i].GetComponent<Game.AI.Health>();
            health.Kill();
        }

        // The fountain is damaged only once it is in reach; a destroyed target triggers
        // retargeting instead.
        if (fountainReached)
        {
            if (giantFountain)
                giantFountain.DamageFountain(damageToFountainPerAttack);
            else
                UpdateClosestFountainTarget();
        }

        ScreenShake.ShakeFor(0.2f, 0.5f);
    }

    void StartMoveTowardsFountain()
    {
        StartWalkingTowardsFountain();
    }

    void MoveTowardsFountain()
    {
        // The cooldown counts from the attack's start, so it includes attackLength: with defaults,
        // 8 + 5 = 13 seconds while walking and 5 + 5 = 10 seconds at the fountain. Walking giants
        // attack only on request, while at the fountain they attack automatically.
        if (timeSincePreviousAttack > (fountainReached ? fountainTimeBetweenAttacks : walkingTimeBetweenAttacks) + attackLength)
            if (attackRequested || fountainReached)
                StartAttackUpdate();
        
        if (fountainReached)
            return;

        if (!giantFountain)
        {
            UpdateClosestFountainTarget();
            return;
        }

        Vector3 move = transform.position;
        Vector3 fountainSlotPos = giantFountain.transform.position;
        float deltaDist = Mathf.Abs(fountainSlotPos.x - move.x);
        // Within 4 units of the fountain the giant stops and attacks from there.
        if (deltaDist < 4)
        {
            fountainReached = true;
        }
        else
        {
            // The giant faces the fountain while walking.
            spriteRend.flipX = fountainSlotPos.x < move.x;
            move.x = Mathf.MoveTowards(move.x, fountainSlotPos.x, speed * Time.deltaTime);
            transform.position = move;
        }
    }

    void StartWalkingTowardsFountain()
    {
        floating = false;
        giantSurroundCandy.hide = true;
        if (fountainReached)
        {
            StartNearFountainAttackMode();
            return;
        }

        // Near a pit, the walk turns into flight before any walking animation is set.
        if (nextPit)
        {
            Bound1D pitBound = nextPit.pitBound;
            if (Mathf.Abs(pitBound.Delta(transform.position.x)) < distToPitForFloat)
            {
                StartFlyingTowardsFountain();
                return;
            }
        }

        oneTimeAnim.Disable();
        loopedAnim.enabled = true;
        loopedAnim.SetAnimationParts(walkingAnimation);
        loopedAnim.speedMulti = 0.65f;
        updateFunction = WalkTowardsFountain;
    }

    void WalkTowardsFountain()
    {
        if (nextPit)
        {
            Bound1D pitBound = nextPit.pitBound;
            if (Mathf.Abs(pitBound.Delta(transform.position.x)) < distToPitForFloat)
            {
                // This step still runs MoveTowardsFountain, which can move the giant or even start
                // an attack that replaces the flight mode.
                StartFlyingTowardsFountain();
            }
        }

        MoveTowardsFountain();
    }

    public void StartFlyingTowardsFountain()
    {
        floating = true;
        updateFunction = FlyTowardsFountain;
        loopedAnim.enabled = false;
        oneTimeAnim.SetAnimation(floatingAnimation);
        oneTimeAnim.speedMulti = 1;
        oneTimeAnim.Play();
        giantSurroundCandy.hide = false;
    }

    public void StartFlyingTowardsFountainImmediate()
    {
        floating = true;
        updateFunction = FlyTowardsFountain;
        loopedAnim.enabled = false;
        oneTimeAnim.SetAnimation(floatingAnimation);
        oneTimeAnim.speedMulti = 1;
        oneTimeAnim.Play();
        // Jumps to the end of the take-off and sets full candy visibility and hover height at
        // once.
        oneTimeAnim.SetNormalizedTime(1);
        giantSurroundCandy.hide = false;
        giantSurroundCandy.normalizedVisibility = 1;
        transform.SetY(floatYPos);
    }

    public void FlyTowardsFountain()
    {
        if (nextPit)
        {
            Bound1D pitBound = nextPit.pitBound;
            // Far enough past the pit, or with no pit ahead, the giant lands.
            // StartDroppingAnimation must follow StartWalkingTowardsFountain so that it replaces
            // the walking update; then the next pit toward the fountain is looked up.
            if (Mathf.Abs(pitBound.Delta(transform.position.x)) > distToPitForFloat + 0.1f)
            {
                StartWalkingTowardsFountain();
                StartDroppingAnimation();
                nextPit = Pit.GetNextPit(transform.position.x, giantFountain.transform.position.x);

            }
        }
        else
        {
            StartWalkingTowardsFountain();
            StartDroppingAnimation();
            nextPit = Pit.GetNextPit(transform.position.x, giantFountain.transform.position.x);
        }

        // There is no horizontal progress until the take-off animation has finished. The climb to
        // floatYPos at 4 units per second begins after frame 15.
        if (!oneTimeAnim.isPlaying)
        {
            MoveTowardsFountain();
        }

        if (oneTimeAnim.currentFrame > 15)
        {
            transform.SetY(Mathf.MoveTowards(transform.position.y, floatYPos, Time.deltaTime * floatingMoveSpeed));
        }
    }

    public void StartDroppingAnimation()
    {
        updateFunction = DroppingAnimation;
        loopedAnim.enabled = false;
        oneTimeAnim.SetAnimation(stopFloatingAnimation);
        oneTimeAnim.speedMulti = 1f;
        oneTimeAnim.Play();
    }

    public void DroppingAnimation()
    {
        // The giant descends to the ground at 6 units per second. When the landing animation ends
        // walking resumes, which may switch to flight again if another pit is near.
        if (!oneTimeAnim.isPlaying)
        {
            StartWalkingTowardsFountain();
        }

        transform.SetY(Mathf.MoveTowards(transform.position.y, startYPos, Time.deltaTime * floatingMoveSpeed * 1.5f));
    }

    public void StartNearFountainAttackMode()
    {
        updateFunction = NearFountainAttackMode;
        loopedAnim.enabled = false;
        oneTimeAnim.Disable();
    }

    public void NearFountainAttackMode()
    {
        // A destroyed fountain prompts retargeting; if none remain, UpdateClosestFountainTarget
        // ends the game.
        if (!giantFountain)
        {
            UpdateClosestFountainTarget();
            return;
        }

        if (timeSincePreviousAttack > fountainTimeBetweenAttacks + attackLength)
        {
            StartAttackUpdate();
        }
    }

    public void OnDrawGizmosSelected()
    {
        Vector3 position = transform.position;

        Bound1D bound = new Bound1D(position.x - attackKillWidth, position.x + attackKillWidth);
        Gizmos.color = Color.magenta;
        // Shows in the editor the kill range that AttackDone uses.
        bound.GizmosDraw(2);
    }


    public void ProtocolBoss(float newSpeed, float newDamageToFountainPerAttack, float newWalkingTimeBetweenAttacks, float newFountainTimeBetweenAttacks, bool protocolBoss)
    {
        // The overrides apply only when protocolBoss is true; otherwise the inspector values stay.
        if (protocolBoss)
        {

            speed = newSpeed;

            damageToFountainPerAttack = newDamageToFountainPerAttack;

            walkingTimeBetweenAttacks = newWalkingTimeBetweenAttacks;
            fountainTimeBetweenAttacks = newFountainTimeBetweenAttacks;
        }
    }
}
