/*
 * Drives a unit that swallows bunnies in a band around it and later spits them back out. A grab
 * runs GrabBunnies then SetMovingMode: each Health found in the band is deactivated and kept in
 * heldBunnies. A release runs ReleaseBunnies then SetWalkingMode: it sets a flag, and Update then
 * re-activates held bunnies above the unit a few per frame. The UnitUpgrader overrides turn a
 * button press into one of these two sequences, picked by a static flag in ChoboButtonUpgrader.
 * Copies made from a held bunny are swallowed too, through the onCopyMade listener.
 */
using Game.STATICS;
using Game.AI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using Game.Animation;
using Game.Audio;
using UnityEngine.UI;
using Game.AI.Upgrades;

public class BunnyMover : UnitUpgrader
{
    public const float normalZPos = -0.31f;
    public const float eatenZPos = -0.31f;

    public float grabDistance = 4f;
    public float timeBeforeRelease = 15f;
    public float coolDown = 5;
    public AnimationPart normalMovement = new AnimationPart("Walking");
    public AnimationPart fullMovement = new AnimationPart("Walking");

    public AnimationPart normalIdleAnimation = new AnimationPart("Standing");
    public AnimationPart fullIdleAnimation = new AnimationPart("Standing");

    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public List<Health> heldBunnies;
    [HideInInspector]
    public float timeTillRelease;
    [HideInInspector]
    public float coolDownTimeRemaining;
    [HideInInspector]
    public Text timerText;
    [HideInInspector]
    public bool canGrab;
    [HideInInspector]
    public SpriteAnimation spriteAnimation;
    [HideInInspector]
    public AnimationPart choboEating;
    [HideInInspector]
    public AnimationPart choboSpitting;

    bool movingMode;
    bool releasing;

    void Awake()
    {
        AudioManager.Intialize();
        spriteRend = GetComponent<SpriteRenderer>();
        timeTillRelease = 999999;
        timerText = GetComponentInChildren<Text>(true);
        spriteAnimation = GetComponent<SpriteAnimation>();
        choboEating = spriteAnimation.GetID("ChoboEating");
        choboSpitting = spriteAnimation.GetID("ChoboSpitting");
        spriteAnimation.walking = normalMovement;
        heldBunnies = new List<Health>();
        // Awake ends in walking mode: grabbing is allowed, the cooldown is zero and the timer text
        // is hidden.
        SetWalkingMode();
    }

    void FixedUpdate()
    {
        // While grabbing is allowed the cooldown ticks down, and Description shows "GRAB" once it
        // drops below zero. Otherwise the release countdown runs instead.
        if (canGrab)
        {
            coolDownTimeRemaining -= Time.deltaTime;
        }
        else
        {
            timeTillRelease -= Time.deltaTime;
            timerText.text = string.Empty;
        }
    }

    void Update()
    {
        if (releasing)
        {
            // Bunnies are taken from the end of the list, a bounded number per frame, so a large
            // group comes out over several frames. Removing from the end keeps the lower indices
            // valid. Once the list is empty the loop does nothing.
            int numberToReleasePerFrame = 5;
            int leftIndex = heldBunnies.Count - numberToReleasePerFrame;
            for (int i = heldBunnies.Count - 1; i >= 0 && i > leftIndex; i--)
            {
                Release(heldBunnies[i]);
                heldBunnies.RemoveAt(i);
            }
        }
    }

    void Release(Health bunny)
    {
        // Each bunny is placed 2 units above the unit plus a random offset inside the unit circle,
        // so released bunnies do not stack on one point. Each is given the same upward velocity of
        // 4.5.
        bunny.transform.SetXY((Vector2)transform.position + Vector2.up * 2f + UnityEngine.Random.insideUnitCircle);
        bunny.rigidBod.velocity = Vector2.up * 4.5f;
        bunny.gameObject.SetActive(true);
        // The listener is removed so copies of a released bunny are no longer pulled back in.
        bunny.onCopyMade.RemoveListener(GrabBunny);
    }

    public void OnDestroy()
    {
        if (heldBunnies != null)//happens when a player quits to main menu
        {
            // ReleaseBunnies only sets flags. The loop below releases everything at once, because
            // Update will not run again after destruction. Null entries are skipped because a held
            // bunny may have been destroyed first.
            ReleaseBunnies();
            for (int i = heldBunnies.Count - 1; i >= 0; i--)
            {
                if (heldBunnies[i] != null)
                {
                    Release(heldBunnies[i]);
                }
            }
            heldBunnies.Clear();
        }
    }

    public void SetMovingMode()
    {
        canGrab = false;
        spriteAnimation.PlayAnimationPart(choboEating);
        spriteAnimation.walking = fullMovement;
        spriteAnimation.standing = fullIdleAnimation;
        transform.SetZ(eatenZPos);
        timerText.gameObject.SetActive(true);
        // This countdown runs in FixedUpdate only while canGrab is false, starting from
        // timeBeforeRelease.
        timeTillRelease = timeBeforeRelease;
    }

    public void SetWalkingMode()
    {
        canGrab = true;
        spriteAnimation.PlayAnimationPart(choboSpitting);
        spriteAnimation.standing = normalIdleAnimation;
        spriteAnimation.walking = normalMovement;
        transform.SetZ(normalZPos);
        timerText.gameObject.SetActive(false);
        timeTillRelease = float.PositiveInfinity;
        // With the cooldown at 0, Description shows "CD: 0" until the next FixedUpdate pushes it
        // below zero, after which it shows "GRAB".
        coolDownTimeRemaining = 0;
    }

    public void ReleaseBunnies()
    {
        // The spit sound plays only if GrabBunnies has run since the last release. movingMode is
        // cleared here, so a repeated release stays silent.
        if (movingMode)
        {
            OtherSFX.PlayChoboSpit(transform.position.x);
        }
        releasing = true;
        movingMode = false;
    }

    public void GrabBunny(Health health)
    {
        // This is the onCopyMade handler. A swallowed copy is hidden and also listens for its own
        // copies, so chains of copies are captured.
        heldBunnies.Add(health);
        health.gameObject.SetActive(false);
        health.onCopyMade.AddListener(GrabBunny);

    }


    public void GrabBunnies()//needs to be called after levelbounds is intialized
    {
        releasing = false;
        movingMode = true;
        OtherSFX.PlayChoboSwallow(transform.position.x);
        // The horizontal band comes from Bound1D.PosWidth with the unit's x and grabDistance. The
        // vertical range runs from the unit's y up to 6.4 units above it (64 * 0.1).
        Bound1D grabBound = Bound1D.PosWidth(transform.position.x, grabDistance);
        float yPos = transform.position.y;
        Collider2D[] col2Ts = grabBound.CheckForObjects(
                      layerToCheck: (LayerMask)LayerMasks.bunnyLayerMask,
                      max: yPos + 64 * 0.1f,
                      min: yPos);

        Health[] healths = new Health[col2Ts.Length];

        for (int i = 0; i < col2Ts.Length; i++)
        {
            // Each collider found is expected to carry a Health. Otherwise the entry is null and
            // the next line throws.
            healths[i] = col2Ts[i].GetComponent<Health>();
            healths[i].gameObject.SetActive(false);
            healths[i].onCopyMade.AddListener(GrabBunny);
            heldBunnies.Add(healths[i]);
        }
    }

    #region UNITUPGRADER OVERRIDES
    /// <summary>
    /// Grabbing and releasing cost nothing.
    /// </summary>
    public override int costOfNextUpgrade()
    {
        return 0;
    }

    public override string Description()
    {
        string description;
        if (canGrab)
        {
            if (coolDownTimeRemaining < 0)
            {
                description = "GRAB";
            }
            else
            {
                // The cast truncates, so 2.7 seconds remaining shows "CD: 2".
                description = "CD: " + (int)coolDownTimeRemaining;
            }
        }
        else
        {
            description = "RELEASE";
        }
        return description;
    }

    public override bool TryUpgrade()
    {
        // ChoboButtonUpgrader.OnRelease sets this static just before its base class calls
        // TryUpgrade. The method always returns true, so the button always plays its success
        // feedback.
        if (ChoboButtonUpgrader.lastOrderRelease)
        {
            ReleaseBunnies();
            SetWalkingMode();
        }
        else
        {
            GrabBunnies();
            SetMovingMode();
        }
        return true;
    }
    #endregion


    /// <summary>
    /// Draws the grab band in cyan when the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        float pos = transform.position.x;
        Gizmos.color = Color.cyan;
        Bound1D.PosWidth(pos, grabDistance).GizmosDraw(0.5f);
    }
}
