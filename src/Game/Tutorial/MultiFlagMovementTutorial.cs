/*
 * Watches the flags of several units every frame and destroys its own game object as soon as any
 * one of them reports dropping false. SetFlagsMovable switches every flag component's enabled
 * state together.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Tutorial
{
    public class MultiFlagMovementTutorial : MonoBehaviour
    {
        public GameObject ghostFlag;
        public UnityEvent onFlagMove;
        [SerializeField] public FlagManager[] tutorialUnits;
        [HideInInspector]public Vector3 tutorialStartPos;

        [HideInInspector]public bool tutorialStarted;

        void Update()
        {
            for(int i = 0; i < tutorialUnits.Length; i++)
            {
                if(tutorialUnits[i].flag.dropping == false)
                {
                    // Destroy is deferred to the end of the frame, so the remaining units are
                    // still checked this frame.
                    Destroy(gameObject);
                }
            }
        }

        void SetFlagsMovable(bool movable )
        {
            for(int i = 0; i < tutorialUnits.Length ; i++)
            {
                tutorialUnits[i].flag.enabled = movable;
            }
        }
    }
}
