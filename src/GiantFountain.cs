/*
 * A destructible fountain that tracks its own health, replaces its sprite with a visual chosen by
 * world type, and makes its child units panic when a giant comes near. DamageFountain subtracts
 * damage and spawns a few firefly effects on each hit. At zero health it spawns a large burst,
 * sets up the end screen around the fountain's x position, destroys itself and then removes
 * hideable units flagged to hide. GiantIncoming and CausePanic share the panicStarted flag, so
 * panic starts at most once.
 */
using UnityEngine;

public class GiantFountain : MultiplayerCopyable, HealthUnit
{
    public float fountainHealth = 100;
    private float currentHealth;
    private Game.AI.UnitHealthDisplayer healthDisp;

    PanicableUnit[] panicableUnits;
    /// <summary>
    /// The ShamanTempleWorld background type gets its own variant, and every other world type gets
    /// the default visual.
    /// </summary>
    public GameObject GetFountainVisual()
    {
        if(BackgroundManager.bgWorldType == WorldType.ShamanTempleWorld)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFountainForthWorldVisualsPrefab();
        }
        return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFountainVisualsPrefab();
    }
    GameObject fountainVisuals;
    /// <summary>
    /// The SpriteRenderer is removed and the visual is attached at the local origin. panicableUnits
    /// is also filled here, and both DamageFountain and CausePanic index into it, so they need
    /// Start to have run first.
    /// </summary>
    public override void Start()
    {
        base.Start();
        healthDisp = GetComponent<Game.AI.UnitHealthDisplayer>();

        currentHealth = fountainHealth;
        Destroy(GetComponent<SpriteRenderer>());
        fountainVisuals = GetFountainVisual();

        fountainVisuals.transform.SetParent(transform);
        fountainVisuals.transform.SetLocalXY(Vector2.zero);
        panicableUnits = GetComponentsInChildren<PanicableUnit>();
        panicStarted = false;
    }

    /// <summary>
    /// Goes from 1 at full health down to 0, because DamageFountain clamps at 0. For example, 25
    /// health left out of 100 gives 0.25.
    /// </summary>
    public float NormalisedHealth()
    {
        return currentHealth / fountainHealth;
    }

    public void DamageFountain(float damage)
    {
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            for (int i = 0; i < 60; i++)
            {
                GameObject fireFlie = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBgFireFliePrefab();
                // The offset is one unit up plus a random point within radius 10. Its y is then
                // made non-negative, so effects land at or above the fountain's height before the
                // fountain's position is added.
                Vector2 FireFliePos = Vector3.up + (Vector3)Random.insideUnitCircle * 10;
                FireFliePos.y = Mathf.Abs(FireFliePos.y);
                FireFliePos += (Vector2)transform.position;
                fireFlie.transform.SetXY(FireFliePos);
            }
            BadgePerson.EndScreenSettings settings = new BadgePerson.EndScreenSettings();
            settings.timePreSlowMo = 0f;
            settings.timePreVictory = 2.4f;
            BadgePerson.pointOfInterest = this.transform.position.x;
            settings.Set();

            // The loop below walks the array cached in Start, and the Unity null check skips units
            // that no longer exist.
            DestroyImmediate(gameObject);
            for (int i = 0; i < panicableUnits.Length; i++)
            {
                if(panicableUnits[i] && panicableUnits[i] is PanicHideableUnit)
                {
                    PanicHideableUnit h = (PanicHideableUnit)panicableUnits[i];
                    if (h.hideOnPanick)
                        Destroy(panicableUnits[i].gameObject);
                }
            }
        }
        else
        {
            // A hit that does not kill spawns three effects within radius 5, compared with sixty
            // within radius 10 on destruction.
            for (int i = 0; i < 3; i++)
            {
                GameObject fireFlie = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBgFireFliePrefab();
                Vector2 FireFliePos = Vector3.up + (Vector3)Random.insideUnitCircle * 5;
                FireFliePos.y = Mathf.Abs(FireFliePos.y);
                FireFliePos += (Vector2)transform.position;
                fireFlie.transform.SetXY(FireFliePos);
            }
        }
        
    }
    /// <summary>
    /// Only horizontal distance counts. A giant 15 units away on x triggers panic, while one 20
    /// away does not.
    /// </summary>
    public const float distanceToPanic = 20;
    bool panicStarted;
    public void CausePanic()
    {
        if (panicStarted)
            return;
        panicStarted = true;
        for (int i = 0; i < panicableUnits.Length; i++)
        {
            panicableUnits[i].StartPanicking();
        }
    }

    public void GiantIncoming(float giantPos)
    {
        if(Mathf.Abs(transform.position.x - giantPos) < distanceToPanic)
        {
            CausePanic();
        }
    }

    public override bool ShouldBeCopied()
    {
        return true;
    }

    /// <summary>
    /// Clones the current visual as a child of this fountain.
    /// </summary>
    public override GameObject GetVisualCopy()
    {
        return Instantiate(fountainVisuals, transform);
    }
}
