/*
 * Rotates a hinged bridge between a closed and an open angle, driven by a normalised value where 0
 * is closed and 1 is open. A shared static list keeps live, non-ghost bridges sorted by ascending
 * x. AddAsOrderedBridge, OnDestroy and KillBridge maintain that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bridge : MonoBehaviour {


    /// <summary>
    /// Sorted by x ascending; destroyed entries stay until an insertion walks past them.
    /// </summary>
    public static List<Bridge> orderedBridges;

    [HideInInspector]
    private Rigidbody2D rigidBod;

    public float closedRotation;
    public float openRotation = -90;

    public bool fixedToGround = true;

    [HideInInspector]
    public BoxCollider2D boxColl;

    [HideInInspector]
    public float currentNormRotation;

    [HideInInspector]
    public bool ghostBridge;

    void Awake() {
        rigidBod = GetComponent<Rigidbody2D>();
        rigidBod.centerOfMass = Vector2.zero;

        // Takes the first BoxCollider2D on a child, skipping any on this object; boxColl stays
        // null if there is none.
        BoxCollider2D[] colliders = GetComponentsInChildren<BoxCollider2D>();
        foreach (BoxCollider2D collider in colliders) {
            if (collider.transform != transform) {
                boxColl = collider;
                break;
            }
        }
    }

    void Start() {
        if (fixedToGround) {
            Vector3 pos = transform.position;
            pos.y = GroundSpriteCreator.groundYPosition;
            transform.position = pos;
        }

        // The sign of the closed angle follows the x scale: negative when mirrored, positive
        // otherwise.
        if (transform.localScale.x < 0) {
            closedRotation = -Mathf.Abs(closedRotation);
            transform.eulerAngles = new Vector3(0, 0, -90);
        }
        else {
            closedRotation = Mathf.Abs(closedRotation);
            transform.eulerAngles = new Vector3(0, 0, 90);
        }

        ForcedSetNormalizedAngle(currentNormRotation);
    }

    public void AddAsOrderedBridge() {
        if (orderedBridges == null) {
            orderedBridges = new List<Bridge>();
        }

        if (ghostBridge) {
            return;
        }

        // Walks back from the end, dropping destroyed entries and inserting just after the first
        // bridge with a smaller x. Going backwards keeps lower indices valid after RemoveAt.
        // Example: positions [1, 4, 7] and this bridge at 5 give [1, 4, 5, 7].
        int i = orderedBridges.Count - 1;

        for (; i >= 0; i--) {
            if (orderedBridges[i] == null) {
                orderedBridges.RemoveAt(i);
            }
            else if (orderedBridges[i].transform.position.x < transform.position.x) {
                orderedBridges.Insert(i + 1, this);
                break;
            }
        }

        if (i == -1) {
            if (!orderedBridges.Contains(this)) {
                orderedBridges.Insert(0, this);
            }
        }
    }

    private void OnDestroy() {
        if (orderedBridges != null) {
            orderedBridges.Remove(this);
        }
    }

    public void SetNormalisedAngle(float normalisedRotation) {

        // The collider is enabled only strictly between 0.001 and 0.999, so a fully closed or
        // fully open bridge has none.
        if (boxColl) {
            //Stops collider flicking back and forefor.
            boxColl.enabled = normalisedRotation <= 0.001f || normalisedRotation >= 0.999f ? false : true;
        }

        // Mathf.Lerp clamps to 0..1; with closed 30 and open -90, a value of 0.5 gives -30
        // degrees. MoveRotation turns the body through physics, whereas ForcedSetNormalizedAngle
        // writes the transform directly.
        rigidBod.MoveRotation(Mathf.Lerp(closedRotation, openRotation, normalisedRotation));
        currentNormRotation = normalisedRotation;
    }

    public void ForcedSetNormalizedAngle(float normalisedRotation) {
        if (boxColl) {
            //Stops collider flicking back and forefor.
            boxColl.enabled = normalisedRotation <= 0.001f || normalisedRotation >= 0.999f ? false : true;
        }

        transform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(closedRotation, openRotation, normalisedRotation));
        currentNormRotation = normalisedRotation;
    }

    public void KillBridge() {
        orderedBridges.Remove(this);
        // The ghost flag stops AddAsOrderedBridge from re-adding it; the GameObject itself stays.
        ghostBridge = true;
        Destroy(rigidBod);
        Destroy(boxColl);
    }

}
