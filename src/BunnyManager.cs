/*
 * Keeps a fixed pool of 1200 bunny Health objects, created once by Intialise. Living bunnies are
 * packed into slots 0..lastLivingIndex, and dead ones sit inactive at deathPos. SpawnNew activates
 * the slot just past the last living one. KillIndex swaps the victim with the last living bunny
 * and shrinks the range, so living bunnies stay contiguous and each bunnyIndex matches its slot.
 * Every spawn and kill invokes OnBunnyPopulationChange. One persistent BunnyManager object parents
 * the pool, kills all bunnies on single-mode scene loads and resets the allowed random races
 * before each level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.AI;
using UnityEngine.Events;
public class BunnyManager : MonoBehaviour
{
    public const int totalNumberOfBunnies = 1200;
    /// <summary>
    /// Dead bunnies are parked here. SpawnNew logs any spawned bunny whose x ends up past 3000 as
    /// broken, which would catch one still at this spot.
    /// </summary>
    public static Vector2 deathPos { get { return new Vector2(5000f,5000f); } }
    public const float bunniesDefaultZPos = -0.15f;
    
    /// <summary>
    /// Kills swap entries in bunnies, so its order changes. staticBunniesArray is a shallow clone
    /// taken in Intialise and keeps the creation order.
    /// </summary>
    public static Health[] bunnies;
    public static Health[] staticBunniesArray;

    public static Race spawningRace = Race.Brown;

    public static Material bunnyMat;
    public const float defaultLinearDrag = 0f;

    public static Shader defaultBunnyShader;
    /// <summary>
    /// -1 means no bunny is alive; numberOfBunnies is this plus one.
    /// </summary>
    public static int lastLivingIndex;
    public static RigidbodyConstraints2D bunnyConstraint = RigidbodyConstraints2D.FreezeRotation;
    public static Race[] defaultAllowedRaces;
    public static Race[] allowedRandomRaces;

    public static Race GetRandomRace()
    {        
        // Needs a non-empty allowedRandomRaces. It stays null until Intialise or a level assigns
        // it.
        return allowedRandomRaces[Random.Range(0,allowedRandomRaces.Length)];
    }

    public static BunnyStage GetRandomAge()
    {        
        // The int overload of Random.Range excludes the max, so only the first three BunnyStage
        // values come out.
        BunnyStage rndBunnyAge = (BunnyStage) Random.Range(0,3);

        return rndBunnyAge;
    }

    public static void SetRandomRace()
    {
        spawningRace = GetRandomRace();
    }

    public static bool intialised = false;
    public static int bunniesKilledCounter;
    public static UnityEvent OnBunnyPopulationChange;

    public static BunnyManager instance;

    public static int numberOfBunnies{get{return lastLivingIndex+1;}}
    public static int numberOfBunniesOfAllTypes
    {
        get
        {
            int number = numberOfBunnies;
            if(QueenHealth.instances != null)
            {
                number += QueenHealth.instances.Count;
            }
            return number;

        }
    }
    /// <summary>
    /// Indices up to lastLivingIndex map to living pool bunnies, and the queens follow. For
    /// example, with lastLivingIndex 9 (10 bunnies), index 12 becomes 12 - 10 = 2, which is the
    /// third queen.
    /// </summary>
    public static Health GetBunnyOfAllTypes(int index)
    {
        if(index <= lastLivingIndex)
        {
            return bunnies[index];
        }

        index -= numberOfBunnies;

        return QueenHealth.instances[index];;

    }

    /// <summary>
    /// The intialised flag makes repeated calls return at once. AddComponent runs
    /// BunnyManager.Awake straight away, which sets instance before the loop parents each bunny to
    /// it.
    /// </summary>
    public static void Intialise()
    {
        if(intialised == true)
        {
            return;
        }
        
        intialised = true;

        if(instance == null)
        {
            new GameObject("BunnyManager").AddComponent<BunnyManager>();
        }

        // Replacing the event drops any listener added earlier through AddOnBunnyPopulationChange,
        // so register listeners after the first Intialise.
        OnBunnyPopulationChange = new UnityEvent();

        bunnies = new Health[totalNumberOfBunnies];
        lastLivingIndex = -1;

        for(int i = 0; i < totalNumberOfBunnies;i++)
        {
            bunnies[i] = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBunny().GetComponent<Health>();

            bunnies[i].transform.SetXY(deathPos);
            bunnies[i].name = i.ToString();
            // Setting a real index before the object is ever active keeps Health.Start from
            // treating pool bunnies as scene-placed ones and destroying them.
            bunnies[i].bunnyIndex = i;
            bunnies[i].gameObject.SetActive(false);
            bunnies[i].ageHandler.randomRace = true;
            bunnies[i].transform.SetParent(instance.transform);
        }
        bunnyMat = bunnies[0].rend.sharedMaterial;
        defaultBunnyShader = bunnyMat.shader;

        staticBunniesArray = (Health[])bunnies.Clone();

        // Races 0 to 6 are the defaults.
        defaultAllowedRaces = new Race[7];

        for(int i = 0; i < defaultAllowedRaces.Length; i++)
        {
             defaultAllowedRaces[i] = (Race) i;
        }

        // A race list that a level set before the first Intialise is kept.
        if(allowedRandomRaces == null)
        {
            allowedRandomRaces = defaultAllowedRaces;
        }
    }

    public static void ResetBunnyKilledCounter()
    {
        bunniesKilledCounter = 0;
    }

    public static void AddOnBunnyPopulationChange(UnityAction action)
    {
        if(OnBunnyPopulationChange == null)
        {
            OnBunnyPopulationChange = new UnityEvent();
        }

        // Removing before adding means registering the same action twice still leaves one
        // listener.
        OnBunnyPopulationChange.RemoveListener(action);
        OnBunnyPopulationChange.AddListener(action);
    }

    public static void RemoveOnBunnyPopulationChange(UnityAction action)
    {
        if(OnBunnyPopulationChange == null)
        {
            OnBunnyPopulationChange = new UnityEvent();
        }

        OnBunnyPopulationChange.RemoveListener(action);
    }

    /// <summary>
    /// Queens in cinematic mode and destroyed queen entries are skipped.
    /// </summary>
    public static void KillAllOfAllTypes()
    {
        KillAll();

        if(QueenHealth.instances == null)
        {
            return;
        }

        for(int i = 0; i < QueenHealth.instances.Count;i++)
        {
            QueenHealth queen = QueenHealth.instances[i];

            if(queen && !queen.cinematicMode)
            {
                queen.QuiteKill();
                continue;
            }
        }
    }

    /// <summary>
    /// Always kills the last living slot, so no swap moves another bunny. OnBunnyPopulationChange
    /// fires once per bunny.
    /// </summary>
    public static void KillAll()
    {
        while(lastLivingIndex > -1 && bunnies != null)
        {
            KillIndex(lastLivingIndex);
        }   
    }

    /// <summary>
    /// This is a swap-remove. Example with lastLivingIndex 4 and KillIndex(1): the bunny in slot 4
    /// moves to slot 1 and gets bunnyIndex 1. The victim moves to slot 4, is parked and
    /// deactivated, and gets bunnyIndex 4. lastLivingIndex drops to 3. A second kill of the same
    /// bunny then hits the index &gt; lastLivingIndex check and does nothing.
    /// </summary>
    public static void KillIndex(int index)
    {
        if(index < 0 || index >= bunnies.Length)
        {
            return;
        }

        if(index > lastLivingIndex)
        {
            return;
        }

        Health oldBunny = bunnies[lastLivingIndex];
        bunnies[lastLivingIndex] = bunnies[index];
        bunnies[index] = oldBunny;

        bunnies[lastLivingIndex].transform.SetXY(deathPos);
        bunnies[lastLivingIndex].boxColl.enabled = false;
        bunnies[lastLivingIndex].gameObject.SetActive(false);

        bunniesKilledCounter++;
        // When index equals lastLivingIndex, oldBunny is the victim itself, and the line after the
        // decrement gives it the same value again.
        oldBunny.bunnyIndex = index;

        lastLivingIndex--;

        bunnies[lastLivingIndex+1].bunnyIndex = lastLivingIndex+1;
        // Receivers of OnPostDeath already see isAlive as false, because bunnyIndex now lies past
        // lastLivingIndex.
        bunnies[lastLivingIndex+1].SendMessage("OnPostDeath",SendMessageOptions.DontRequireReceiver);

        OnBunnyPopulationChange.Invoke();
    }

    public static Health SpawnNew(Vector2 position,BunnyStage stage = BunnyStage.Baby)
    {
        // When all 1200 slots are alive the spawn fails and returns null. MakeCopy checks for this;
        // the spawning towers do not.
        if(lastLivingIndex < bunnies.Length-1)
        {
            // Takes the first dead slot. Its race comes from spawningRace, so callers set that
            // first. Drag, velocity and constraints are reset because a reused object keeps them
            // from its last life.
            lastLivingIndex++;

            Health bunny = bunnies[lastLivingIndex];

            bunny.rigidBod.drag = defaultLinearDrag;
            bunny.rigidBod.velocity = Vector2.zero;
            bunny.rigidBod.constraints = bunnyConstraint;
            

            bunny.bunnyIndex = lastLivingIndex;
            bunny.transform.SetZRot(0f);
            bunny.gameObject.SetActive(true);
            bunny.ageHandler.race = spawningRace;
            bunny.ageHandler.stage = stage;
            bunny.boxColl.enabled = true;
            bunny.transform.position = new Vector3(position.x, position.y, bunniesDefaultZPos);
            
            
            // OnBornAwake (Health refills health and onDeath) runs before OnBornStart
            // (InheritnesManager adds abilities). Both messages require a receiver.
            bunny.SendMessage("OnBornAwake");
            bunny.SendMessage("OnBornStart");

            OnBunnyPopulationChange.Invoke();

            if(bunny.transform.position.x > 3000f)
            {
                Debug.Log("Broken bunny " + position.ToString() + ", " + lastLivingIndex.ToString());
            }

            // Removes child objects tagged Arrow, so a reused slot does not carry them into the
            // new life.
            foreach(Transform t in bunnies[lastLivingIndex].transform)
            {
                if(t.tag == "Arrow")
                {
                    Destroy(t.gameObject);
                }
            }
            return bunny;
        } 
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The count asked of the last SpawnRandomNumberOf; SpawnRandomNumberOfWait tops the population
    /// back up to it.
    /// </summary>
    public static int randomSpawnCount;

    /// <summary>
    /// Spawns bunnies at random x across the level, at least safeDistance from centerX and outside
    /// every avoidance area.
    /// </summary>
    public static void SpawnRandomNumberOf(int numberOfRabitToSpawn, float centerX, float safeDistance, BunnyAvoidanceArea[] bunnyAvoidanceAreas)
    {
        // Makes sure the pool exists before spawning. Each bunny then gets its own random race and
        // stage.
        Intialise();
        randomSpawnCount = numberOfRabitToSpawn;
        for(int i = 0; i < numberOfRabitToSpawn; i++)
        {
            SetRandomRace();
            SpawnNew(new Vector2(RandomSpawnX(centerX, safeDistance, bunnyAvoidanceAreas), -3.9223762f), GetRandomAge());
        }
    }

    /// <summary>
    /// After the wait, bunnies that died on landing are replaced, so the level starts with the
    /// count that was asked for.
    /// </summary>
    public static System.Collections.IEnumerator SpawnRandomNumberOfWait(float wait, float centerX, float safeDistance, BunnyAvoidanceArea[] bunnyAvoidanceAreas)
    {
        yield return new WaitForSeconds(wait);
        // Spawns only the shortfall against the live count of all pool bunnies. For example, if 50
        // were asked for and 46 are alive, 4 are spawned. If the count is already reached, none
        // are.
        for(int i = numberOfBunnies; i < randomSpawnCount; i++)
        {
            SetRandomRace();
            SpawnNew(new Vector2(RandomSpawnX(centerX, safeDistance, bunnyAvoidanceAreas), -3.9223762f), GetRandomAge());
        }
    }

    /// <summary>
    /// Gives up after 100 draws and keeps the last one, so a level with no free spot still spawns.
    /// </summary>
    static float RandomSpawnX(float centerX, float safeDistance, BunnyAvoidanceArea[] bunnyAvoidanceAreas)
    {
        // Keeps centerX only if the loop never runs.
        float x = centerX;
        for(int tries = 0; tries < 100; tries++)
        {
            x = Random.Range(CameraScript.minXPos, CameraScript.maxXPos);
            // A draw is blocked if it lies within safeDistance of centerX or within an area's
            // Extents of that area's x. For example, with centerX 0 and safeDistance 5, x = 3 is
            // blocked.
            bool blocked = Mathf.Abs(x - centerX) < safeDistance;
            foreach(BunnyAvoidanceArea area in bunnyAvoidanceAreas)
            {
                blocked |= Mathf.Abs(x - area.Position().x) < area.Extents();
            }
            if(!blocked)
            {
                return x;
            }
        }
        return x;
    }

    /// <summary>
    /// Registered on sceneLoaded in Awake. Additive loads leave bunnies alive.
    /// </summary>
    public void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        //when loading a lvl killl all bunnies
        Intialise();

        if(loadMode == LoadSceneMode.Single)
        {
            KillAll();
        }
    }

    public static void OnPreLoadLevel()
    {
        // Registered in Awake as a pre-level-change callback, so each level starts from the
        // default race list unless it sets its own.
        allowedRandomRaces = defaultAllowedRaces;
    }

    public static bool applicationQuitting;

    void OnApplicationQuit()
    {
        applicationQuitting = true;
    }


    void Awake()
    {
        // Only the first BunnyManager survives. Later copies destroy themselves before registering
        // anything.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }

        applicationQuitting = false;

        LevelLoader.AddPreLevelChange(OnPreLoadLevel);

        instance = this;

        transform.localPosition = Vector3.zero;

        SceneManager.sceneLoaded += OnSceneLoaded;
        DontDestroyOnLoad(gameObject);

    }

}
