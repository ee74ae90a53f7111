/*
 * Moves the BirdSchool on the same object to a chosen x once the object is enabled. In the editor
 * it shows that x as a cyan line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI
{
    public class SetCrowIntialTarget : MonoBehaviour
    {
        public float intialCrowTargetAreaX;

        private void OnEnable()
        {
            StartCoroutine(LateStart());
        }

        IEnumerator LateStart()
        {
            // Waits three frames, one more than BirdSchool.LateStart. When both are enabled
            // together, this SetPos lands after the school's own and replaces it.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            GetComponent<BirdSchool>().SetPos(intialCrowTargetAreaX);
        }

        private void OnDrawGizmosSelected()
        {
            Vector3 pos = transform.position;
            pos.x = intialCrowTargetAreaX;
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(pos + Vector3.up * 5000, pos + Vector3.down * 5000);
            Gizmos.DrawWireSphere(pos, 10);
        }
    }
}
