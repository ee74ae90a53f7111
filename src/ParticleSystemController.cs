/*
 * Emits single particles from one shared ParticleSystem on behalf of many Health owners. Each
 * ParticleUser registers itself on construction and opens an emit window with EmitFor; the
 * controller's FixedUpdate walks the registered users, emits at each one whose window is open and
 * whose interval has passed, and drops users whose Health is gone. The controller keeps itself
 * across scene loads and clears its particles on each level change.
 */
using Game.AI;
using System.Collections.Generic;
using UnityEngine;

public class ParticleUser
{
    public float emitTill= 0;
    public float timeOfNextEmit = 0.05f;
    public float timeBetweenEmitts = 0.1f;
    public Color color = Color.yellow;

    public Health user;

    public ParticleUser(Health user)
    {
        this.user = user;
        ParticleSystemController.AddParticleUser(this);
    }

    public void EmitFor(float time)
    {
        // EmitFor(1) at time 10 with a 0.1 interval opens the window until 11, and the first emit
        // waits until after 10.1.
        emitTill = Time.fixedTime + time;
        timeOfNextEmit = Time.fixedTime + timeBetweenEmitts;
        
    }
}

/// <summary>
/// The number of particles that need emitting varies alot throughout the game, so I had to write a controller class to emit what I need at a reasonable rate
/// </summary>
public class ParticleSystemController : MonoBehaviour
{
    public static List<ParticleUser> particleUsers;
    public static ParticleSystemController instance;
    public bool emit;

    [HideInInspector]
    public ParticleSystem.EmitParams emitParams;

    [HideInInspector]
    public ParticleSystem thisPS;
    public float xPosRandom = 0.1f;
    public float vel = 5;
    public float randomAngle = 30;
    public float numberOfEmittions = 100;

    public static void AddParticleUser(ParticleUser particleUser)
    {
        if(particleUsers == null)
        {
            // When no list exists yet this calls GetWheatParticalSystem before adding; the list
            // itself is only created in this class's Awake.
            Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetWheatParticalSystem();
        }
        particleUsers.Add(particleUser);

    }
    public static void RemoveParticleUser(ParticleUser particleUser)
    {
        if (particleUsers != null)
        {
            particleUsers.Remove(particleUser);
        }

    }

    void Awake()
    {
        instance = this;
        thisPS = GetComponent<ParticleSystem>();
        // Awake starts a fresh list, replacing any list already present.
        particleUsers = new List<ParticleUser>();
        emitParams = new ParticleSystem.EmitParams();
        LevelLoader.AddOnLevelChange(OnLevelLoad);
        DontDestroyOnLoad(gameObject);
    }

    public void OnLevelLoad()
    {
        thisPS.Clear();
    }

    public void FixedUpdate()
    {
        float time = Time.fixedTime;
        // Walking backwards lets Remove drop the current entry without skipping the next one.
        for (int k = particleUsers.Count -1; k >= 0; --k)
        {
            // A destroyed Health compares equal to null under Unity's equality, so users whose
            // owner was destroyed are removed here.
            if (particleUsers[k].user != null)
            {
                // Checked against fixed time, so a user emits at most once per physics step,
                // roughly every timeBetweenEmitts while now is within emitTill.
                if (particleUsers[k].emitTill >= time && particleUsers[k].timeOfNextEmit < time)
                {
                    particleUsers[k].timeOfNextEmit = time + particleUsers[k].timeBetweenEmitts;
                    EmitAtPos(particleUsers[k].user.transform.position,particleUsers[k].color);
                }
            }
            else
            {
                particleUsers.Remove(particleUsers[k]);
            }
        }
    }
    public void EmitAtPos(Vector2 pos, Color col)
    {
        // Rotates straight up by a random angle within plus or minus randomAngle around z and
        // scales by vel times 0.5 to 1.5: vel 5 gives speeds from 2.5 to 7.5.
        Vector3 emitVel = Quaternion.AngleAxis(Random.Range(-randomAngle, randomAngle), Vector3.forward) * Vector3.up * (vel * Random.Range(0.5f, 1.5f));
        Vector3 randPos = pos;
        randPos.z = -0.05f;
        // x jitters by up to xPosRandom to either side; z is fixed at -0.05.
        randPos.x += Random.Range(-xPosRandom, xPosRandom);

        emitParams.position = randPos;
        emitParams.velocity = emitVel; // direction
        emitParams.startColor = col;
        thisPS.Emit(emitParams, 1);
    }

   
}
