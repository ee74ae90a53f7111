/*
 * A networked player that only its local owner can move, using the arrow keys. It sends no custom
 * state: OnSerialize reports that nothing was written. A message id of 48 is added to the
 * NATTraversal message types.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace NATTraversal
{
    public class ExamplePlayer : NetworkBehaviour
    {
        /// <summary>
        /// Move the player around. UNET Server has this disabled by default.
        /// </summary>
        private void Update()
        {
            if (!isLocalPlayer)
            {
                return;
            }

            var dir = Vector3.zero;
            // Only one key counts per frame, checked up, down, left, then right, so there is no
            // diagonal movement.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                dir = Vector3.up;
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                dir = Vector3.down;
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                dir = Vector3.left;
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                dir = Vector3.right;
            }
            // Moves 5 units per second.
            transform.position += dir * Time.deltaTime * 5f;
        }

        void UNetVersion()
        {
        }

        public override bool OnSerialize(NetworkWriter writer, bool forceAll)
        {
            var writtenAnything = false;

            return writtenAnything;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

}

internal class MsgType : NATTraversal.MsgType
{
    public static short OtherTestMessage = 48;
}
