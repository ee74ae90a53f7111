using UnityEngine;
using UnityEngine.Events;


namespace Game.Castle
{
    public class Gate : MonoBehaviour
    {
        #region GateControl
        /// <summary>
        /// Shared across the scene so OpenFor can be called without a Gate reference; Awake resets
        /// it each load.
        /// </summary>
        public static float openUntil = 0.0f;
        public static Vector3 GatePosition;
        /// <summary>
        /// Raised by gateOpenningHeight while fixed time is before openUntil, otherwise at its
        /// starting height.
        /// </summary>
        public Vector3 targetPosition
        {
            get
            {
                Vector3 pos = transform.position;
                pos.y = intialYPosition;
                if (Time.fixedTime < openUntil)
                    pos.y += gateOpenningHeight;

                return pos;
            }
        }

        [SerializeField]
        float gateOpenningHeight;
        [HideInInspector]
        float intialYPosition;

        [SerializeField]
        float openningSpeed;

        [SerializeField]
        bool openFor3;
        #endregion

        //This is just a helper variable if i want to find the script from a static variable.
        public static Gate instance = null;

        private void Awake()
        {
            openUntil = 0;
            GatePosition = transform.position;
            intialYPosition = transform.position.y;
            
            instance = this; //i want this to be a singlw Gate becasue I want to call this() before instiantiation.
        }

        /// <summary>
        /// Only ever extends the open time; a shorter request never closes an already longer
        /// opening.
        /// </summary>
        public static void OpenFor(float time)
        {
            if (openUntil < time + Time.fixedTime)
                openUntil = time + Time.fixedTime;
        }

        void FixedUpdate()
        {
            // Inspector toggle that opens for 3 seconds once, then clears itself.
            if (openFor3)
            {
                openFor3 = false;
                openUntil = Time.fixedTime + 3;
            }
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, openningSpeed * Time.deltaTime);
        }
    }
}
