/*
 * Holds a pooled bunny's health, shields and component references, and passes damage and death on
 * to BunnyManager. A bunny placed directly in a scene still has bunnyIndex -1 at Start. It
 * destroys itself and has the pool spawn a bunny of the same race and stage at its position. On
 * each spawn, OnBornAwake refills health and makes a fresh onDeath event. On death, OnPostDeath
 * clears shields and copy listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Game.Audio;

namespace Game.AI{

public class Health : MonoBehaviour, Attackable
{
    [SerializeField]
    public float maxHealth;
    [HideInInspector]
    public float health;
    [HideInInspector]
    public float currentMaxHealth;
    
    [HideInInspector]
    public  SpriteRenderer rend;

    [HideInInspector]
    public BunnyAgeHandler ageHandler;
    
    [HideInInspector]
    public Rigidbody2D rigidBod;
    [HideInInspector]
    public  UnityEvent onDeath;
    [HideInInspector]
    public  Collider2D boxColl;
    [HideInInspector]
    public BGExtraUnits bgExtraUnit;

    [HideInInspector]
    public List<BunnyShield> bunnyShields;

    [HideInInspector]
    public HealthEvent onCopyMade;

    [HideInInspector]
    public int bunnyIndex = -1;

    /// <summary>
    /// Relies on KillIndex keeping living bunnies in slots up to lastLivingIndex. A killed bunny's
    /// index sits above that range.
    /// </summary>
    public bool isAlive{get{return bunnyIndex <= BunnyManager.lastLivingIndex;}} 
    
    protected virtual void Awake()
    {
        bunnyIndex = -1;
        ageHandler = GetComponent<BunnyAgeHandler>();
        rend = GetComponentInChildren<SpriteRenderer>();
        rigidBod = GetComponent<Rigidbody2D>();
        boxColl = GetComponent<Collider2D>();
        bgExtraUnit = GetComponent<BGExtraUnits>();
        onCopyMade = new HealthEvent();
        bunnyShields = new List<BunnyShield>();
    }

    protected virtual void Start()
    {
        // Pool bunnies get their index before they are ever active, so -1 here means the object
        // was not made by the pool.
        if(bunnyIndex == -1)
        {
            BunnyManager.Intialise();
            

            // Destroy takes effect at the end of the frame, so the rest of Start still runs and
            // can read ageHandler.
            Destroy(gameObject);
            if(ageHandler.randomRace)
            {
                BunnyManager.SetRandomRace();
            } else
            {
                BunnyManager.spawningRace = ageHandler.race;
            }

            // startAsABaby overrides the configured stage.
            if(ageHandler.startAsABaby)
            {
                BunnyManager.SpawnNew(transform.position,BunnyStage.Baby);
            } else
            {
                BunnyManager.SpawnNew(transform.position,ageHandler.stage);
            }           
        }

        rend.flipX = Random.value > 0.5f;
    }

    public virtual void OnBornAwake()
    {
        
        health = currentMaxHealth = maxHealth;

        // A new event drops listeners from the bunny's previous life.
        onDeath = new UnityEvent();
    }

    public virtual void OnPostDeath()
    {
        if(bunnyShields == null)
        {
            bunnyShields = new List<BunnyShield>();
        }
        bunnyShields.Clear();
        onCopyMade = new HealthEvent();
    }

    public  virtual void Damage(float amount, Vector2 attackVector)
    {
        

        // Only the first shield's multiplier applies, however many shields there are. For example,
        // a multiplier of 0.5 turns 10 damage into 5 and halves the knock vector.
        if(bunnyShields.Count != 0)
        {
            amount *= bunnyShields[0].shieldMulti;
            attackVector *= bunnyShields[0].shieldMulti;
        }

        PostModifierDamage(amount,attackVector);
        

    }

    public  virtual void PostModifierDamage(float amount, Vector2 attackVector)
    {
        // An inactive (dead, pooled) bunny ignores damage.
        if(!gameObject.activeSelf)
        {
            return;
        }

        SpriteTinter.AddSprite(rend,new Color(1f,0f,0f),Color.white,1f);

        // Moves the velocity halfway towards the attack vector. For example, (0,0) hit with (4,2)
        // becomes (2,1).
        rigidBod.velocity = Vector3.Lerp(rigidBod.velocity,attackVector,0.5f);
        health -= amount;

        if(health <= 0f)
        {
            

            onDeath.Invoke();
            // Listeners fire once and are removed, so they run at most once per life.
            onDeath.RemoveAllListeners();
            
            Kill();

            

        } else
        {
            BunnyAudio.PlayBunnyHit(transform.position.x);
        }
    }

    /// <summary>
    /// Dies without the pop sound or the effect that Kill plays.
    /// </summary>
    public virtual void QuiteKill()
    {
        if(!gameObject.activeSelf)
        {
            return;
        }
        health = -1f;
        onDeath.Invoke();
        onDeath.RemoveAllListeners();

        BunnyManager.KillIndex(bunnyIndex);              
    }


    /// <summary>
    /// Kill does not invoke onDeath itself; PostModifierDamage invokes it before calling Kill.
    /// </summary>
    public  virtual void Kill()
    {
    
        if(!gameObject.activeSelf)
        {
            return;
        }

        BunnyAudio.PlayBunnyPop(transform.position.x);

        BashMesh.BunnyShoot(transform.position,rigidBod.velocity*3f,15);
        BunnyManager.KillIndex(bunnyIndex);
    }

    public void AddHealth(float amount)
    {
        currentMaxHealth += amount;
        health += amount;
    }

    public void AddShield(BunnyShield shield)
    {
        // Shields are only kept for an active bunny, and OnPostDeath clears them.
        if(gameObject.activeSelf)
        {
            bunnyShields.Add(shield);
        }

    }

    public void RemoveShield(BunnyShield shield)
    {
        bunnyShields.Remove(shield);
    }

    public virtual Health Double()
    {
        // Listeners receive the new copy; with the pool full none is made and they are not told.
        Health bunny = MakeCopy();
        if(bunny != null)
        {
            onCopyMade.Invoke(bunny);
        }

        return bunny;
    }

    public class HealthEvent : UnityEvent<Health>
    {

    }

    public virtual Health MakeCopy()
    {

        Vector2 crntVelocity = rigidBod.velocity;
        Vector2 position = transform.position;

        // Setting spawningRace first makes the copy share this bunny's race. It also gets the same
        // stage, position and velocity.
        BunnyManager.spawningRace = ageHandler.race;

        Health bunny = BunnyManager.SpawnNew(position,ageHandler.stage);

        if(bunny != null)
        {
            bunny.rigidBod.velocity = crntVelocity;
        }

        return bunny;
    }

    public virtual void RetrunToDefaultZ()
    {
        transform.SetZ(BunnyManager.bunniesDefaultZPos);
    }

    public virtual float ValueMulti()
    {
        return 1f;
    }


}


}
