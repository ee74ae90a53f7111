/*
 * Steers a single bird between target points and animates its sprites. While flying, each physics
 * step cruises horizontally at a per-bird altitude until the horizontal gap to targetPos is within
 * distanceForLandingStart. It then heads straight for the target, with speed clamped between
 * minSpeed and maxSpeed and change limited by maxAcl. Within 0.2 units the flying setter lands it:
 * it snaps to the target, turns kinematic and switches animationUpdate to idle strips. At the end
 * of an idle strip the parent BirdSchool may hand out a new target, which restarts flight through
 * the targetPos setter. Damage slows and lowers the bird, or removes it from the school and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.AI
{
  public class Bird : MonoBehaviour, Attackable
  {
    public const float avgLongFlightY = 6;
    public const float distanceForLandingStart = 2;
    public const float idleAnimDeltaTime = 4;
    public const float flyingAnimDeltaTime = 2;

    public enum BirdType{Crow,Bat}

    /// <summary>
    /// Jagged array: each inner array is one idle strip, and one strip is picked at random per
    /// cycle.
    /// </summary>
    public Sprite[][] idleSpriteSrips;
    public Sprite[] flyingSprites;
    
    [HideInInspector]public Vector2 vel
    {
      get => rigidBod.velocity;
      set => rigidBod.velocity = value;
    }
    [HideInInspector]Vector2 _targetPos;
    /// <summary>
    /// Assigning a target always sets flying to true, so giving a landed bird a new point is enough
    /// to start it moving.
    /// </summary>
    [HideInInspector]public Vector2 targetPos
    {
      get => _targetPos;
      set
      {
        _targetPos = value;
        flying = true;
      }
    }

    [HideInInspector]public bool _flying = true;
    [HideInInspector]public bool flying
    {
      get => _flying;
      set
      {
        // Before Awake has fetched the body, the setter does nothing at all, not even storing the
        // flag; Awake therefore fetches rigidBod before setting flying.
        if(!rigidBod){return;}
        _flying = value;
        if(value)
        {
          currentAnimation = flyingSprites;
          // Each flight starts its wing cycle at a random phase within the first frame.
          animationTime = Random.Range(0f,1f);
          animationUpdate = UpdateFlyingSprite;
          rigidBod.isKinematic = false;
        }
        else
        {
          vel = Vector2.zero;
          SetRandomIdleAnimation();
          // Reads targetPos through the getter only, so landing does not set flying back to true.
          rigidBod.MovePosition(targetPos);
          animationUpdate = UpdateIdleSprite;
          rigidBod.isKinematic = true;
        }
      }
    }

    public AnimationCurve verticalFlightOffset;
    [HideInInspector]public float longFlightY;


    [HideInInspector]public UnityAction animationUpdate;

    [HideInInspector]public Rigidbody2D rigidBod;
    [HideInInspector]public SpriteRenderer spriteRend;
    [HideInInspector]public BirdSchool school;
    [HideInInspector]public float animationTime;
    [HideInInspector]public Sprite[] currentAnimation;

    public BirdType birdType;
    public float maxAcl = 1;
    public float maxSpeed = 2;
    public float minSpeed = 0.5f;
    public float landingSpeed = 7;
    public float health = 20;


    void Awake()
    {
      // Sprites are loaded from resources only when none were assigned; birdType picks the crow or
      // bat set.
      if(idleSpriteSrips == null)
      {
        if(birdType == BirdType.Crow)
        {
          idleSpriteSrips = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCrowIdleSpriteStrips();
          flyingSprites = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCrowFlyingSpriteStrip();
        }
        else
        {
          idleSpriteSrips = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBatIdleSpriteStrips();
          flyingSprites = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBatFlyingSpriteStrip();
        }
      }
      spriteRend = GetComponent<SpriteRenderer>();
      rigidBod = GetComponent<Rigidbody2D>();
      // Each bird scales its limits by a random 0.9 to 1.1, and its cruise height falls between 4
      // and 8.
      maxAcl *= Random.Range(0.9f,1.1f);
      maxSpeed *= Random.Range(0.9f,1.1f);
      landingSpeed *= Random.Range(0.9f,1.1f);
      longFlightY = avgLongFlightY + Random.Range(-2f,2f);
      flying = true;
    }
    
    void Start()
    {
      school = GetComponentInParent<BirdSchool>();
    }

    public void UpdateFlyingSprite()
    {
      // Frame rate follows speed: at speed 2, animationTime grows by 4 per second, and the modulo
      // wraps it back to the first frame.
      animationTime += Time.deltaTime * vel.magnitude * 2f;
      int spriteIndexFloat = (int)(animationTime % flyingSprites.Length);
      spriteRend.sprite = flyingSprites[spriteIndexFloat];
    }

    public void UpdateIdleSprite()
    {
      // Idle strips advance 4 frames per second, so a 6-frame strip lasts 1.5 s before the next
      // random strip and the chance to move.
      animationTime += Time.deltaTime * idleAnimDeltaTime;
      int spriteIndexFloat = (int)(animationTime);
      if(spriteIndexFloat >= currentAnimation.Length)
      {
        SetRandomIdleAnimation();
        if(Random.value < school.chanceForMoveOnAnimEnd)
        {
          targetPos = school.currentScan.randomPoint;
        }
        spriteIndexFloat = 0;
      }
      spriteRend.sprite = currentAnimation[spriteIndexFloat];
    }

    public void SetRandomIdleAnimation()
    {
      animationTime = 0;
      currentAnimation = idleSpriteSrips[Random.Range(0,idleSpriteSrips.Length)];
    }

    //  In this function how much the velocity can change, and how fast it is enough to arrive target
    public void UpdateMovement()
    {
      Vector2 pos = transform.position;
      Vector2 dist = targetPos - pos;
      
      bool direction = dist.x > 0;
      // Holds the horizontal distance only; the landing switch below depends on the x gap alone.
      float distSqr = Mathf.Abs(dist.x);


      if(dist.magnitude < 0.2f)
      {
        flying = false;
        rigidBod.position = targetPos;

        return;
      }
      Vector2 tmpVel;
      Vector2 tmpMove = Vector2.zero;
      // Cruise: x runs at full maxSpeed toward the target, and y is the height error itself. At y
      // = 3 with longFlightY 6, tmpVel = (2, 3), magnitude 3.6, which the clamp below scales to
      // about (1.11, 1.66).
      if(distSqr > distanceForLandingStart) // Cruise speed
      {
        tmpVel = new Vector2(direction ? maxSpeed : -maxSpeed, longFlightY - pos.y );
        // The curve, sampled at game time, is added to this step's movement directly and bypasses
        // the velocity and acceleration limit.
        tmpMove.y = verticalFlightOffset.Evaluate(Time.time) * Time.deltaTime;
      }
      else // Low speed and landing
      {
        // With the defaults landingSpeed 7 exceeds maxSpeed 2, so the clamp below caps the
        // approach at maxSpeed.
        tmpVel = (dist.normalized * landingSpeed);
      }
      if(tmpVel.magnitude > maxSpeed)
      {
        tmpVel = tmpVel.normalized * maxSpeed;
      }
      else if(tmpVel.magnitude < minSpeed)
      {
        tmpVel = tmpVel.normalized * minSpeed;
      }
      
      // Velocity changes by at most maxAcl per second; at maxAcl 1 and a 0.02 s step that is 0.02
      // per step.
      vel = Vector2.MoveTowards(vel,tmpVel,maxAcl * Time.deltaTime);
      float max = vel.magnitude;
      if(max > maxSpeed)
      {
        vel = vel.normalized * maxSpeed;
      }

      tmpMove += vel * Time.deltaTime;
      rigidBod.MovePosition(pos + tmpMove);
      // The sprite faces left only while this step's movement is leftward.
      spriteRend.flipX = tmpMove.x < -0;
    }

    public void FixedUpdate()
    {
      if(flying)
      {
        UpdateMovement();
      }
      // Animation runs every step, landed or not; Awake has already set animationUpdate through
      // the flying setter.
      animationUpdate();
    }
    /// <summary>
    /// The health parameter is the damage amount. A survivor drops its cruise height by 3 to 4 and
    /// keeps 50 to 80% of its speed and acceleration, compounding per hit: 20 health hit for 15
    /// leaves 5, and maxSpeed 2 becomes 1 to 1.6.
    /// </summary>
    public void Damage(float health, Vector2 attackVector)
    {
      this.health-= health;
      if(this.health>0)
      {
        longFlightY -= Random.Range(3f,4f);
        maxSpeed *= Random.Range(0.5f,0.8f);
        maxAcl *= Random.Range(0.5f,0.8f);
      }
      else
      {
        // Removed from the school's list before destruction.
        school.birds.Remove(this);
        Destroy(gameObject);
        BashMesh.BunnyShoot(transform.position,vel,15);
      }
    }

    public void OnDrawGizmosSelected()
    {
      Gizmos.color = Color.yellow;
      Gizmos.DrawWireSphere(targetPos,0.3f);
    }
  }
}
