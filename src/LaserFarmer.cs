/*
 * Harvests the GenericWheatInstance objects that share its parent and adds what it gathers to the
 * player's gold. FixedUpdate runs whichever step action holds: FindNewTarget picks the nearest
 * living wheat, StartAttackingTarget faces it and sizes the beam, and AttackTarget eats it until
 * it runs out or stops being eatable, then hands back to FindNewTarget. A farmer that needs
 * purchasing starts disabled with its steam hidden, and a static list tracks the farmers for
 * counting.
 */
using Game.AI;
using Game.UI;
using UnityEngine;
using System.Collections.Generic;
using WaitForSeconds = UnityEngine.WaitForSeconds;

[RequireComponent(typeof(LoopedPartAnimation))]
public class LaserFarmer : MonoBehaviour
{
    /// <summary>
    /// Read through numberOfLaserFarmers, which also prunes destroyed entries.
    /// </summary>
    public static List<LaserFarmer> instances;
    private GenericWheatInstance currentlyAttacking;

    /// <summary>
    /// Current step of the farming loop; Start sets it to FindNewTarget, so FixedUpdate relies on
    /// Start having run.
    /// </summary>
    private System.Action action;

    public const float zPos = 0;

    [HideInInspector]
    public GenericWheatInstance[] wheatInstances;

    public SpriteRenderer laserBeam;
    [HideInInspector]
    public LoopedPartAnimation loopedPartAnim;
    public float farmingSpeed = 1.6f;

    private SpriteRenderer spriteRend;

    /// <summary>
    /// Half the body sprite width, so the beam starts at the farmer's edge rather than its centre.
    /// </summary>
    private float laserBeamStartDist;

    /// <summary>
    /// Running total of gold earned, used to spot each crossing of a whole coin.
    /// </summary>
    private float lastFlooredMoneyEarned = 0;

    public bool needsPurchasing;
    private PurchaseGameobjectActivation purchaseButton;

    public float cost = 25;

    private ParticleSystem steamParticles;

    public static int numberOfLaserFarmers
    {
        get
        {
            if (instances == null)
            {
                return 0;
            }
            int toReturn = 0;
            // Counts only enabled farmers, so one still waiting to be bought is left out.
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                if (!instances[i])
                {
                    instances.RemoveAt(i);
                }
                else if (instances[i].enabled)
                {
                    toReturn++;
                }
            }
            return toReturn;
        }
    }

    void Awake()
    {
        if (instances == null)
        {
            instances = new List<LaserFarmer>();
        }
        instances.Add(this);
    }

    void Start()
    {
        transform.SetZ(zPos);
        wheatInstances = transform.parent.GetComponentsInChildren<GenericWheatInstance>();
        action = FindNewTarget;
        spriteRend = GetComponent<SpriteRenderer>();
        loopedPartAnim = GetComponent<LoopedPartAnimation>();
        steamParticles = GetComponentInChildren<ParticleSystem>();
        // Any child particle system is replaced by the one from the resource path.
        if (steamParticles != null)
        {
            Destroy(steamParticles.gameObject);
        }
        steamParticles = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetLaserFarmerSmokeParticle().GetComponent<ParticleSystem>();
        steamParticles.transform.SetParent(transform, false);

        laserBeamStartDist = spriteRend.sprite.Width() / 2f;
        purchaseButton = GetComponentInChildren<PurchaseGameobjectActivation>();

        if (needsPurchasing)
        {
            purchaseButton.cost = cost;
            // Disabling stops FixedUpdate, so nothing is farmed until this component is enabled
            // again; the purchase listener plays the spawn sound and shows the steam.
            enabled = false;
            purchaseButton.onActivation.AddListener(() =>
            {
                Game.Audio.UnitVoiceAudio.PlayCrystalMinerSpawn(transform.position.x);
                steamParticles.gameObject.SetActive(true);
            });
            steamParticles.gameObject.SetActive(false);
        }
        else
        {
            purchaseButton.SetIntractable(false);
            steamParticles.gameObject.SetActive(true);
        }
        // The beam starts at zero length and the animation frozen until a target is found.
        laserBeam.size = new Vector2(0, laserBeam.size.y);
        loopedPartAnim.SetSpeedMulti(0);
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

    void FixedUpdate()
    {
        action();
    }

    void FindNewTarget()
    {
        laserBeam.enabled = false;
        GenericWheatInstance closest = null;
        // Large sentinel so any living wheat is closer; on a tie the earlier wheat wins.
        float closestDist = 999999;
        for (int i = 0; i < wheatInstances.Length; i++)
        {
            if (wheatInstances[i].NormalisedHealth() > 0)
            {
                float dist = Mathf.Abs(wheatInstances[i].transform.position.x - transform.position.x);
                if (dist < closestDist)
                {
                    closest = wheatInstances[i];
                    closestDist = dist;
                }
            }
        }

        if (closest == null)
        {
            laserBeam.size = new Vector2(0, laserBeam.size.y);
            // With nothing left to eat, the beam shrinks to zero and the animation plays in
            // reverse, and the search repeats each step.
            loopedPartAnim.SetSpeedMulti(-1);
            return;
        }

        loopedPartAnim.SetSpeedMulti(1);
        currentlyAttacking = closest;
        StartAttackingTarget();
    }

    void StartAttackingTarget()
    {
        action = AttackTarget;

        // For example farmer at 0, wheat at -5, half width 1: the farmer flips to face left and
        // the beam length is 5 - 1 = 4.
        float dist = currentlyAttacking.transform.position.x - transform.position.x;
        transform.SetXFlip(dist < 0);
        if (dist < 0)
        {
            dist = -dist - laserBeamStartDist;
        }
        else
        {
            dist -= laserBeamStartDist;
        }
        laserBeam.size = new Vector2(dist, laserBeam.size.y);
    }

    void AttackTarget()
    {
        // The beam shows only while the animation is in its looping section.
        laserBeam.enabled = loopedPartAnim.inLoopingSection;
        if (currentlyAttacking.Eatable())
        {
            float dif = farmingSpeed * Time.deltaTime;
            float earnedMoney = currentlyAttacking.Eat(dif);

            var nextFlooredMoneyEarned = lastFlooredMoneyEarned + earnedMoney;
            // For example a total of 2.9 plus 0.2 gives 3.1, whose whole part rises from 2 to 3,
            // so one coin pops up.
            if ((int)nextFlooredMoneyEarned > (int)lastFlooredMoneyEarned)
            {
                Game.UI.PopupSprite.SpawnCoinAtPoint(transform.position + Vector3.up * 2.8f);
            }
            lastFlooredMoneyEarned = nextFlooredMoneyEarned;


            PlayerScript.currentGold += earnedMoney;
            // Getting back less than was asked means the wheat ran out during this bite, so the
            // next step searches again.
            if (dif != earnedMoney)
            {
                action = FindNewTarget;
            }
        }
        else
        {
            action = FindNewTarget;
            laserBeam.enabled = false;
        }
    }

    void hm()
    {
        Game.Audio.UnitVoiceAudio.PlayCrystalMinerSpawn(transform.position.x);
        steamParticles.gameObject.SetActive(true);
    }
}
