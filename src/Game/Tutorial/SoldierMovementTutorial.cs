/*
 * Runs a two-phase tutorial around one unit's flag. Before it starts, it skips straight to
 * finishing if the flag is not dropping. Once the flag is grounded, it places and shows a ghost
 * flag at that spot and records the spot. After it starts, any change in the flag's position hides
 * the ghost, disables this component so Update stops, and fires onFlagMove.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.Tutorial
{
    public class SoldierMovementTutorial : MonoBehaviour
    {
        public GameObject ghostFlag;
        public UnityEvent onFlagMove;
        [SerializeField]public FlagManager tutorialUnit;
        [HideInInspector]public Vector3 tutorialStartPos;

        [HideInInspector]public bool tutorialStarted;

        void Update()
        {
            if(tutorialStarted)
            {
                if(tutorialStartPos != tutorialUnit.flag.transform.position)
                {
                    ghostFlag.SetActive(false);
                    enabled=false;
                    onFlagMove.Invoke();
                }
            }else
            {
                // Nothing happens until the unit has a flag, so the tutorial can wait for one to
                // appear.
                if(tutorialUnit.flag)
                {
                    if(tutorialUnit.flag.dropping==false)
                    {
                        enabled=false;
                        onFlagMove.Invoke();
                    }else
                    {
                        if(tutorialUnit.flag.Grounded() || tutorialUnit.flag.dropping==false)
                        {
                            ghostFlag.transform.position=tutorialUnit.flag.transform.position;
                            // The recorded spot is what later position checks compare against to
                            // detect that the player moved the flag.
                            tutorialStartPos=ghostFlag.transform.position;
                            ghostFlag.SetActive(true);
                            tutorialStarted=true;
                        }
                    }
                }
            }
        }
    }
}
