/*
 * Wraps the x position of any collider staying in this trigger whenever
 * CameraScriptLoopable.LoopPos reports a wrap.
 */
using UnityEngine;
 public class LoopTrigger : MonoBehaviour {
     void Start() {
     }
        private void OnTriggerStay2D(Collider2D coll2d)
        {
            var pos = coll2d.transform.position.x;
            if (CameraScriptLoopable.LoopPos(ref pos))
            {
                coll2d.transform.SetX(pos);
            }
        }

    }
