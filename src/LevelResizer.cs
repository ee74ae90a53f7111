/*
 * Holds a list of level sections, each with camera limits, objects to show and an event. Start
 * hides every section's objects. SetLevelPart loads one section: it sets the camera limits, shifts
 * the barrier colliders, fires and clears the event, and recalculates the minimap two end-of-frame
 * waits later. Resizers register in a static list, and the first registered one runs the
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

public class LevelResizer : MonoBehaviour {

    [Serializable]
    public class LevelPart {
        private bool added = false;

        public Bound1D levelSize;
        public GameObject partObjects;
        public UnityEvent onAdd;

        public float borderRightExtra = 0;
        public float borderLeftExtra = 0;

        public void Disable() {
            if (partObjects) {
                partObjects.SetActive(false);
            }
        }

        /// <summary>
        /// The added flag makes each part load only once. The limits are set before the barriers
        /// are shifted because the cameraBound setter repositions them; a borderLeftExtra of 5
        /// moves the left barrier 5 units further out.
        /// </summary>
        public void LoadPart() {
            if (added) return;
            added = true;
            CameraScript.cameraBound = levelSize;
            if (partObjects) {
                partObjects.SetActive(true);
            }
            CameraScript.leftQuad.transform.position += Vector3.left * borderLeftExtra;
            CameraScript.rightQuad.transform.position += Vector3.right * borderRightExtra;
            if (onAdd != null) {
                onAdd.Invoke();
                onAdd.RemoveAllListeners();
            }
            if (LevelResizer.instances[0] != null) {
                LevelResizer.instances[0].StartCoroutine(RecalculateAfterFrame());
            }
            
        }
    }

    public List<LevelPart> levelSizes;

    public static List<LevelResizer> instances;

    /// <summary>
    /// Two end-of-frame waits let the new bounds and activated objects settle before the minimap
    /// resizes.
    /// </summary>
    public static IEnumerator RecalculateAfterFrame() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        MiniMapCamera.ReclaculateCameraSize(true);
    }

    private void Awake() {
        if (instances == null) {
            instances = new List<LevelResizer>();
        }
        instances.Add(this);
    }

    private void OnDestroy() {
        if (instances != null) {
            instances.Remove(this);
        }
    }

    // Use this for initialization
    void Start() {
        foreach (LevelPart part in levelSizes) {
            part.Disable();
        }
        
    }


    public void SetLevelPart(int partIndex) {
        levelSizes[partIndex].LoadPart();
    }

    private void OnDrawGizmosSelected() {

        Vector3 center = transform.position;
        Gizmos.color = Color.yellow;
        // Each part is drawn one unit higher so that overlapping ranges stay readable.
        for (int x = 0; x < levelSizes.Count; x++) {
            center.x = levelSizes[x].levelSize.min;
            Gizmos.DrawWireSphere(center, 1);
            center.x = levelSizes[x].levelSize.max;
            Gizmos.DrawWireSphere(center, 1);
            center.y++;
        }
    }
}
