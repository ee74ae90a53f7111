/*
 * Drives a boss through a loop of walking, attacking and retargeting, with the current step held
 * in the updateState delegate that FixedUpdate calls. While walking, it passes the front target's
 * x to UltraBunnyAnimation and requests an attack within distanceToAttack. StartAttackMode
 * computes a launch velocity, and AttackMode then releases bunnies and queen bunnies from the
 * mouth at a fixed rate, followed by a rest. AttackEnd uses up one of the target's attacks and
 * moves on when none remain. Health milestones permanently add extra bunnies per shot, and a
 * spawned ring marker shows the current target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public partial class UltraBunnyController : MonoBehaviour
{
  public Vector2 wizardFlamePos => (Vector2)ShamanStaff.transform.position;
  public bool cinematicMode;
  public UnityEvent onlyTrueCinematic;

  [Header("Last one will attack nonstop")]
  public List<UltraBunnyTarget> bunnyTargets;
  public List<UltraBunnySpawningHealth> healthMilestones;

  public Sprite normalSprite;
  public Sprite mouthOpenSprite;
  public Transform mouthHole;

  [HideInInspector]public SpriteRenderer spriteRend;
  [HideInInspector]public UnityAction updateState;
  [HideInInspector]public Rigidbody2D rigidBod;
  [HideInInspector]public UltraBunnyAnimation ultraBunnyAnim;
  [HideInInspector]public Game.AI.QueenHealth health;

  public GameObject ShamanStaff;
  public GameObject ballfollow;
  [HideInInspector]public GameObject ball;
  [HideInInspector]public UltraBunnyTargetAnimation ultraBunnyTargetAnimation;

  [HideInInspector]public int extraBunniesPerShot = 0;
  [HideInInspector]public int extraQueenBunniesPerShot = 0;

  UltraBunnyTarget currentUltraBunnyTarget;
  Vector2 bunnyVel, mouthLocalSpawningPoint;
  Vector3 pos;

  public int numberOfBunniesPerAttack = 150;
  public float timeBetweenBunnySpawns = 0.02f;
  public float timeToRestBetweenBunnyAttacks = 5;
  public float movementSpeed = 4f;
  public float distanceToAttack = 30f;
  [Range(0,85)]public float attackAngle = 30;
  public float bunnyRandomArea = 3f;

  int bunniesSpawnedSoFar = 0;
  int queenBunniesSpawnedSoFar = 0;
  float timePassedSinceBunnySpawningStarted = 0;
  int numberOfBunniesToSpawnInThisAttack = 0;
  int numberOfQueenBunniesToSpawnInThisAttack = 0;

  [Serializable]
  public class UltraBunnyTarget
  {
    public Transform target;
    public int extraBunnies;
    [Header("if < 0 than infinite attacks")]
    public int numberOfAttacks = 1;
  }

  [Serializable]
  public class UltraBunnySpawningHealth
  {
    [Range(0,1)]public float belowHealth = 0;
    public int extraNormalBunnies = 0;
    public int extraQueenBunnies = 0;
  }

  private void Awake()
  {
  }

  void Start()
  {
    ultraBunnyAnim = GetComponent<UltraBunnyAnimation>();
    spriteRend = GetComponent<SpriteRenderer>();
    rigidBod = GetComponent<Rigidbody2D>();
    health = GetComponent<Game.AI.QueenHealth>();

    // Setting the last target to -1 means decrements go -2, -3 and so on and never reach 0, so the
    // list never empties. bunnyTargets must hold at least one entry.
    bunnyTargets[bunnyTargets.Count-1].numberOfAttacks = -1;
    currentUltraBunnyTarget = bunnyTargets[0];
    pos = transform.position;

    // The marker is spawned at the staff and given the first target before ResetTarget lays out
    // its rings.
    ball = Instantiate(ballfollow,new Vector3(ShamanStaff.transform.position.x, ShamanStaff.transform.position.y,ShamanStaff.transform.position.z), ShamanStaff.transform.rotation);
    ultraBunnyTargetAnimation = ball.GetComponent<UltraBunnyTargetAnimation>();
    ultraBunnyTargetAnimation.bunnyController = this;
    ultraBunnyTargetAnimation.nextTarget = bunnyTargets[0].target;

    currentUltraBunnyTarget = bunnyTargets[0];
    ResetTarget();
    StartMovingTowardsNextTarget();
  }

  private void FixedUpdate()
  {
    updateState();
    // State methods read pos cached from the previous step, or from Start on the first one.
    pos = transform.position;
  }

  void StartMovingTowardsNextTarget()
  {
    updateState = MoveTowardsNextTarget;
  }
  void MoveTowardsNextTarget()
  {
    float val = currentUltraBunnyTarget.target.position.x;
    float diff = val - pos.x;
    float dist = Mathf.Abs(diff);
    // Only horizontal distance counts for the attack range.
    ultraBunnyAnim.requestingAttack = dist < distanceToAttack;
    ultraBunnyAnim.walkingTarget = currentUltraBunnyTarget.target.position.x;
  }

  public void StartAttackMode()
  {
    // Milestones are applied before the counts are recalculated, so extras unlocked by recent
    // damage join this attack.
    UpdateHealthBasedBunnies();
    RecalculateNumberOfBunniesInAttack();
    updateState = AttackMode;
    bunniesSpawnedSoFar        = 0;
    queenBunniesSpawnedSoFar   = 0;
    timePassedSinceBunnySpawningStarted = 0;
    float rads = attackAngle * Mathf.Deg2Rad;
    // The spawn point is 5 units from the mouth, along the negated direction of attackAngle in the
    // mouth's local space.
    mouthLocalSpawningPoint = -GameMath.AClockWiseRotate(Vector2.right,attackAngle)*5;
    Vector2 absoluteVec = currentUltraBunnyTarget.target.position - mouthHole.transform.TransformPoint(mouthLocalSpawningPoint);
    Vector2 arcVec = absoluteVec;
    // The aim is solved as if the target lay to the right, then x is mirrored for targets on the
    // left.
    arcVec.x = Mathf.Abs(arcVec.x);
    bunnyVel = GameMath.FireVectorToHitTargetAtMinAngle(ref rads,arcVec);

    if(absoluteVec.x < 0){
      bunnyVel.x = -bunnyVel.x;
    }
    // Tells the marker that one attack has started, so one more ring begins to retract.
    ultraBunnyTargetAnimation.BunnySpawned();
  }
  public void AttackMode()
  {
    timePassedSinceBunnySpawningStarted += Time.deltaTime;
    // Catch-up spawning: at 0.02 s per bunny, 0.5 s elapsed means 25 bunnies due. The loops spawn
    // several in one step if the step is longer than the interval, up to the attack's total.
    int expectedBunnySpawnCount = (int)(timePassedSinceBunnySpawningStarted / timeBetweenBunnySpawns);
    int bunniesToSpawn = Mathf.Min(numberOfBunniesToSpawnInThisAttack , expectedBunnySpawnCount);

    int expectedQueenBunnySpawnCount = (int)(timePassedSinceBunnySpawningStarted / timeBetweenBunnySpawns);
    int queenBunniesToSpawn = Mathf.Min(numberOfQueenBunniesToSpawnInThisAttack , expectedQueenBunnySpawnCount);

    Vector2 mouthPosition = mouthHole.transform.position;
    while(bunniesSpawnedSoFar < bunniesToSpawn)
    {
      BunnyManager.SetRandomRace();
      var newBunny = BunnyManager.SpawnNew(mouthPosition + Random.insideUnitCircle*bunnyRandomArea, BunnyManager.GetRandomAge());
      // A failed spawn still advances the counter, so it is not retried.
      if (newBunny) newBunny.rigidBod.velocity = bunnyVel;
      bunniesSpawnedSoFar++;
    }

    while(queenBunniesSpawnedSoFar < queenBunniesToSpawn)
    {
      var newQueenBunny = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQueenBunny().GetComponent<Game.AI.Health>();
      newQueenBunny.transform.position = (mouthPosition + Random.insideUnitCircle*bunnyRandomArea);
      newQueenBunny.rigidBod.velocity = bunnyVel;
      queenBunniesSpawnedSoFar++;
    }

    // Ends once elapsed intervals pass the normal bunny total plus the rest time counted in
    // intervals. With the defaults, 150 + 5/0.02 = 400 intervals, which is 8 s.
    if(
      expectedBunnySpawnCount > numberOfBunniesToSpawnInThisAttack + timeToRestBetweenBunnyAttacks/timeBetweenBunnySpawns 
      && expectedQueenBunnySpawnCount > numberOfBunniesToSpawnInThisAttack + timeToRestBetweenBunnyAttacks/timeBetweenBunnySpawns
    ){AttackEnd();}
  }

  /// <summary>
  /// Spawns only normal bunnies on the same timer, counters and bunnyVel as AttackMode. It applies
  /// milestones each call, but it neither resets the counters nor recomputes the velocity.
  /// </summary>
  public void SpawnAttack()
  {
    UpdateHealthBasedBunnies();
    timePassedSinceBunnySpawningStarted += Time.deltaTime;
    int expectedBunnySpawnCount = (int)(timePassedSinceBunnySpawningStarted / timeBetweenBunnySpawns);
    int bunniesToSpawn = Mathf.Min(numberOfBunniesToSpawnInThisAttack , expectedBunnySpawnCount);

    Vector2 mouthPosition = mouthHole.transform.position;
    while(bunniesSpawnedSoFar < bunniesToSpawn)
    {
      BunnyManager.SetRandomRace();
      var newBunny = BunnyManager.SpawnNew(mouthPosition + Random.insideUnitCircle*bunnyRandomArea, BunnyManager.GetRandomAge());
      if (newBunny) newBunny.rigidBod.velocity = bunnyVel;
      bunniesSpawnedSoFar++;
    }

    if(
      expectedBunnySpawnCount > numberOfBunniesToSpawnInThisAttack + timeToRestBetweenBunnyAttacks/timeBetweenBunnySpawns 
    ){AttackEnd();}
  }

  void AttackEnd()
  {
    currentUltraBunnyTarget.numberOfAttacks--;
    if(currentUltraBunnyTarget.numberOfAttacks == 0)
    {
      // The front target is consumed only when its count reaches exactly 0; ResetTarget then
      // points the marker at the new front entry.
      bunnyTargets.RemoveAt(0);
      ResetTarget();
    }

    // The bunny counts are recalculated again in StartAttackMode, after this assignment, so the
    // new target's extraBunnies apply there.
    currentUltraBunnyTarget = bunnyTargets[0];
    StartMovingTowardsNextTarget();
    // Runs the walking step at once so the animation receives the new walking target in this step.
    MoveTowardsNextTarget();
    ultraBunnyAnim.AttackEnd();
  }

  public void ResetTarget()
  {
    ultraBunnyTargetAnimation.transform.position = wizardFlamePos;
    // One ring per remaining attack; -1 for the endless target creates no new rings.
    ultraBunnyTargetAnimation.SetTarget(bunnyTargets[0].numberOfAttacks);
    ultraBunnyTargetAnimation.nextTarget = bunnyTargets[0].target;
    RecalculateNumberOfBunniesInAttack();
  }

  public void RecalculateNumberOfBunniesInAttack()
  {
    // Total bunnies = base + the target's extra + accumulated milestone extras, e.g. 150 + 10 + 20
    // = 180.
    numberOfBunniesToSpawnInThisAttack = numberOfBunniesPerAttack + currentUltraBunnyTarget.extraBunnies + extraBunniesPerShot;
    numberOfQueenBunniesToSpawnInThisAttack = extraQueenBunniesPerShot;
  }

  public void UpdateHealthBasedBunnies()
  {
    float currentHealth = health.NormalisedHealth();
    // Iterates backwards so RemoveAt does not skip entries. Each crossed milestone applies once
    // and then leaves the list: belowHealth 0.5 at health 0.4 adds its extras and is removed.
    for(int i = healthMilestones.Count -1  ; i >= 0 ; i--)
    {
      if(healthMilestones[i].belowHealth > currentHealth)
      {
        extraBunniesPerShot += healthMilestones[i].extraNormalBunnies;
        extraQueenBunniesPerShot += healthMilestones[i].extraQueenBunnies;
        healthMilestones.RemoveAt(i);
      }
    }
  }

  private void OnDestroy()
  {
    Destroy(ball);
    if(cinematicMode){
      // Cinematic mode fires onlyTrueCinematic only when the application is not quitting and
      // EndGame returns true; otherwise the game-over screen is shown.
      if(!BunnyManager.applicationQuitting && PlayerScript.EndGame(PlayerScript.GameEndReason.KilledAllBunnies)){
          onlyTrueCinematic.Invoke();
        }
    }else{
      PlayerScript.EndScreenGameOver(PlayerScript.GameEndReason.KilledAllBunnies);
    }
  }
  private void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.green;
    // Draws the horizontal attack range around the boss.
    Bound1D bound = Bound1D.PosWidth( transform.position.x, distanceToAttack);
    bound.GizmosDraw(transform.position.y);
    Gizmos.color = Color.cyan;
  }
}
