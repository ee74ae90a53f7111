/*
 * Shows a "smell" effect around a carrot: pairs of looping sprites sweep horizontally on either
 * side of it, spaced by fractions of the parent JumpAttractor's effective range. Start clones the
 * two template visuals into each pair under the owning ground and hides the templates. Update
 * moves every pair and fades them all by one shared alpha that drops 0.5 per second, disabling the
 * component once alpha is below zero. Activate, hooked to the flag's whileCarry event, restores
 * the alpha and restarts the sweeps, so the effect shows while the flag is carried and fades
 * afterwards.
 */
using Game.AI;
using System.Collections.Generic;
using UnityEngine;
public class CarrotSmellVisual : MonoBehaviour
{
    [System.Serializable]
    public class SmellVisual
    {
        [HideInInspector]
        public float timePassed;
        float leftPos;
        float rightPos;
        [Range(0, 1)]
        public float normDistance = 0.3f;
        public float travelDistance = 3f;
        public float travelTime = 2f;
        public LoopedAnimation leftVisual;
        public LoopedAnimation rightVisual;
        public CarrotSmellVisual carrotSmellVisuals;
        /// <summary>
        /// The constructor sets only travel settings. Start assigns the visuals and owner before
        /// calling Reset, which reads them.
        /// </summary>
        public SmellVisual(float normDistance, float travelDistance, float travelTime)
        {
            this.normDistance = normDistance;
            this.travelDistance = travelDistance;
            this.travelTime = travelTime;

        }

        public void Reset()
        {
            timePassed = 0;
            leftVisual.length = travelTime;
            rightVisual.length = travelTime;
            float carrotMidPos = carrotSmellVisuals.transform.position.x;
            // The pair's two anchors sit normDistance times effectiveRange either side of the
            // carrot. With range 10 and normDistance 0.3 they are at x+3 and x-3.
            leftPos = carrotMidPos + (normDistance * carrotSmellVisuals.attractor.effectiveRange);
            rightPos = carrotMidPos - (normDistance * carrotSmellVisuals.attractor.effectiveRange);
            leftVisual.ResetTime();
            rightVisual.ResetTime();
            leftVisual.transform.SetY(carrotSmellVisuals.transform.position.y);
            rightVisual.transform.SetY(carrotSmellVisuals.transform.position.y);

        }
        public void Update()
        {
            float time = timePassed;
            // This frame still uses the time captured before Reset, so normTime can briefly exceed
            // 1.
            if (time > travelTime)
            {
                Reset();
            }
            float normTime = time / travelTime;

            // range goes from +travelDistance at time 0 to -travelDistance at travelTime. Both
            // visuals of a pair therefore move toward the carrot; with travelDistance 2 each
            // covers 4 units per sweep.
            float range = (normTime * 2 - 1) * -travelDistance;
            rightVisual.transform.SetX(leftPos+range);
            leftVisual.transform.SetX(rightPos-range);

            timePassed += Time.deltaTime;
        }
    }
    [HideInInspector]
    public List< SmellVisual> smellVisuals;
    [HideInInspector]
    public JumpAttractor attractor;

    public LoopedAnimation leftVisual;
    public LoopedAnimation rightVisual;
    GroundSpriteCreator belongingGround;
    [HideInInspector]
    public bool intialized;

    float alpha;
    void Awake()
    {
       
    }

    void Start()
    {
        if (!leftVisual || !rightVisual)
        {
            Destroy(this);
        }
       attractor = GetComponentInParent<JumpAttractor>();
        belongingGround = GroundSpriteCreator.GetBelongingGround(transform);
        // The visuals are parented to the ground rather than the carrot, so they do not follow the
        // carrot's transform. Their world x is set every frame instead.
        leftVisual.transform.SetParent(belongingGround.transform);
        rightVisual.transform.SetParent(belongingGround.transform);
        
        smellVisuals = new List<SmellVisual>();
        // One pair is created for each normDistance from 0.1, in steps of 0.1, below 1.
        for (float i = 0.1f; i < 1; i += 0.1f)
        {
            smellVisuals.Add(new SmellVisual(i, 2f, 1.5f));
        }
        for (int i = 0; i < smellVisuals.Count; i++)
        {
            smellVisuals[i].leftVisual = Instantiate(leftVisual.gameObject, belongingGround.transform).GetComponent<LoopedAnimation>();
            smellVisuals[i].rightVisual = Instantiate(rightVisual.gameObject, belongingGround.transform).GetComponent<LoopedAnimation>();
            smellVisuals[i].carrotSmellVisuals = this;
            smellVisuals[i].Reset();
            // The large timePassed makes the first Update take the reset branch.
            smellVisuals[i].timePassed = 5000;
            smellVisuals[i].Update();
        }
        leftVisual.gameObject.SetActive(false);
        rightVisual.gameObject.SetActive(false);

        FlagManager flagManager = GetComponentInParent<FlagManager>();
        if (flagManager)
        {
            // Without a FlagManager in the parents, nothing ever calls Activate.
            flagManager.flag.whileCarry.AddListener(Activate);
        }

    }

    void Update()
    {
        for (int i = 0; i < smellVisuals.Count; i++)
        {
            smellVisuals[i].Update();
            smellVisuals[i].leftVisual.spriteRend.SetAlpha(alpha);
            smellVisuals[i].rightVisual.spriteRend.SetAlpha(alpha);
        }
        // alpha starts at 0, so without Activate the component disables itself on its second
        // Update.
        if (alpha < 0)
        {
            enabled = false;
        }
        alpha -= Time.deltaTime / 2;
    }

    void Activate()
    {
        if (this)//this can be destoryed
        {
            // Starting at 2 and falling 0.5 per second gives about four seconds before the
            // component disables itself.
            alpha = 2;
            if (!enabled)
            {
                enabled = true;
                for (int i = 0; i < smellVisuals.Count; i++)
                {
                    smellVisuals[i].Reset();
                }
            }
        }
    }

    void OnDestroy()
    {
        // The visuals live under the ground, not under this object, so they must be destroyed
        // explicitly. This is skipped while the application quits.
        if (!BunnyManager.applicationQuitting)
        {
            if (leftVisual)
            {
                Destroy(leftVisual.gameObject);
            }
            if (rightVisual)
            {
                Destroy(rightVisual.gameObject);
            }

            for (int i = 0; i < smellVisuals.Count; i++)
            {
                if (leftVisual)
                {
                    Destroy(smellVisuals[i].leftVisual.gameObject);
                }
                if (rightVisual)
                {
                    Destroy(smellVisuals[i].rightVisual.gameObject);
                }
            }

        }
    }
}
