/*
 * Walks a new soldier in through the castle gate before its SoldierAI takes over. Awake disables
 * the SoldierAI. Start opens the gate, places the soldier outside the gate on one side and sets a
 * target just inside. FixedUpdate then drives SoldierAI.MoveToTarget until x matches exactly.
 * After that the original z is restored, the soldier is re-enabled and this component removes
 * itself.
 */
using Game;
using Game.AI;
using UnityEngine;

namespace Game.AI{
    public class SoldierEnterence : MonoBehaviour {
        public const float GateCenterSpawnOffset=3.119f;
        public const float GateEnterenceFitOffset=0.42f;

        [HideInInspector]private SoldierAI soldier;
        [HideInInspector]private float oldZPosition;
        [HideInInspector]private Vector3 targetPoint;
        [SerializeField]private bool enterFromRight;
        [SerializeField]public bool heighlightOnEnerance=false;

        void Start(){
            Castle.Gate.OpenFor(2);
            Vector3 startPos=transform.position;
            oldZPosition=startPos.z;
            startPos.z=Castle.Gate.GatePosition.z+0.001f;
            // For example, entering from the right starts at gate x + 3.119 and targets gate x -
            // 0.42, give or take 0.1 of random spread.
            startPos.x=Castle.Gate.GatePosition.x+GateCenterSpawnOffset*(enterFromRight?1:-1);
            transform.position=startPos;

            targetPoint=Castle.Gate.GatePosition;
            targetPoint.x-=GateEnterenceFitOffset*(enterFromRight?1:-1)+Random.Range(-0.1f,0.1f);
            soldier.targetPoint=targetPoint;

            FlagManager flagM=GetComponent<FlagManager>();
            if(flagM){
                flagM.flag.SetPosition(targetPoint);
                if(heighlightOnEnerance){
                    FlagHeighlight.SetupFlag(flagM.flag);
                }
            }

            SetSpriteToGround.CallOnSprite(GetComponent<SpriteRenderer>());
        }

        void FixedUpdate(){
            // Exact equality works because MoveTowards lands precisely on the target once it is
            // within one step.
            if(targetPoint.x != transform.position.x){
                soldier.targetPoint=targetPoint;
                soldier.MoveToTarget();
            }else{
                Vector3 pos=transform.position;
                pos.z=oldZPosition;
                transform.position=pos;
                soldier.enabled=true;
                Destroy(this);
            }
        }

        public static void AddEnterence(SoldierAI soldier, bool enterFromRight){
            // AddComponent runs Awake before soldier is assigned here, which is why Awake falls
            // back to GetComponent.
            SoldierEnterence newAdd=soldier.gameObject.AddComponent<SoldierEnterence>();
            newAdd.soldier=soldier;
            newAdd.enterFromRight=enterFromRight;
        }

        void Awake(){
            if(soldier==null)soldier=GetComponent<SoldierAI>();
            soldier.enabled=false;
        }
    }
}
