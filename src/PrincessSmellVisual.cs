/*
 * Moves one pair of looping sprites toward this object from both sides, cycling through a
 * serialized list of sweep settings. Each setting puts the pair's anchors normDistance times the
 * parent JumpAttractor's drop-off distance on either side. The pair covers 2 × travelDistance over
 * travelTime. When that time passes, the next setting is used, wrapping to the first. The visuals
 * are reparented to the owning ground and follow this component's enabled state.
 */
using Game.AI;
using System.Collections.Generic;
using UnityEngine;

public class PrincessSmellVisual : MonoBehaviour
{
    [System.Serializable]
    public class SmellVisual
    {

        [Range(0, 1)]
        public float normDistance = 0.3f;
        public float travelDistance = 3f;
        public float travelTime = 2f;
    }

    public List<SmellVisual> smellVisuals;
    [HideInInspector]
    public JumpAttractor attractor;
    int currentIndex;
    public LoopedAnimation leftVisual;
    public LoopedAnimation rightVisual;

    float leftPos;
    float rightPos;
    GroundSpriteCreator belongingGround;
    float timePassed;

    void Start()
    {
        if (!leftVisual || !rightVisual)
        {
            Destroy(this);
        }
        attractor = GetComponentInParent<JumpAttractor>();
        belongingGround = GroundSpriteCreator.GetBelongingGround(transform);
        timePassed = 0;
        leftVisual.transform.SetParent(belongingGround.transform);
        rightVisual.transform.SetParent(belongingGround.transform);
        SetVisual();
    }

    void Update()
    {
        float time = timePassed;
        // On switching, time is reset to 0 for this frame, so the new sweep starts at its outer
        // edge.
        if (time > smellVisuals[currentIndex].travelTime)
        {
            currentIndex++;
            if (smellVisuals.Count <= currentIndex)
            {
                currentIndex = 0;
            }
            SetVisual();
            time = 0f;
        }

        float normTime = time / smellVisuals[currentIndex].travelTime;
        // With travelDistance 3, the right visual starts at leftPos+3 and ends at leftPos-3. The
        // left visual mirrors it around rightPos.
        float range = (normTime * 2 - 1) * -smellVisuals[currentIndex].travelDistance;
        rightVisual.transform.SetX(leftPos + range);
        leftVisual.transform.SetX(rightPos - range);

        timePassed += Time.deltaTime;
    }

    void OnEnable()
    {
        leftVisual.gameObject.SetActive(true);
        rightVisual.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        leftVisual.gameObject.SetActive(false);
        rightVisual.gameObject.SetActive(false);
    }

    void SetVisual()
    {
        timePassed = 0;
        leftVisual.length = smellVisuals[currentIndex].travelTime;
        rightVisual.length = smellVisuals[currentIndex].travelTime;
        float carrotMidPos = transform.position.x;
        // Anchors are recomputed on every switch, so a change to distanceForDropOff takes effect
        // at the next setting.
        leftPos = carrotMidPos + (smellVisuals[currentIndex].normDistance * attractor.distanceForDropOff);
        rightPos = carrotMidPos - (smellVisuals[currentIndex].normDistance * attractor.distanceForDropOff);
        leftVisual.ResetTime();
        rightVisual.ResetTime();

    }

    /// <summary>
    /// The visuals were moved under the ground, so they are not destroyed with this object and are
    /// removed here.
    /// </summary>
    void OnDestroy()
    {
        if (leftVisual)
        {
            Destroy(leftVisual.gameObject);
        }
        if (rightVisual)
        {
            Destroy(rightVisual.gameObject);
        }
    }
}
