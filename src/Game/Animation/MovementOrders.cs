/*
 * Walks a unit through a queue of X targets, releasing each after its own wait, and plays an
 * optional named animation once the unit stops walking at it. Update pops the head order when its
 * time has passed, then feeds the current target to UnitMovement and moves it every frame. Each
 * pop schedules the next order's wait from that moment, so waits count from the previous order
 * being issued. Orders are removed as they are issued, so the gizmo shows only pending targets.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Animation;
using Game.AI;

namespace Game.Animation
{
    public class MovementOrders : MonoBehaviour
    {
        public List<MovementOrder> movementOrders;
        [System.Serializable]
    	public struct MovementOrder
        {
        	public float targetXPos;
        	public string animationToSetOnArrival;
        	public float waitBefore;
        }

        [HideInInspector]
        public UnitMovement unitMovement;
        [HideInInspector]
        public float timeForNextOrder;
        [HideInInspector]
        public float targetXPos;
        AnimationPart toPlayAnimation;
        [HideInInspector]
        public SpriteAnimation unitAnimation;
        // Start is called before the first frame update
        void Start()
        {
            unitMovement=GetComponent<UnitMovement>();
        	unitAnimation=GetComponent<SpriteAnimation>();
            targetXPos=transform.position.x;
            // This indexes the first order directly, so the list must hold at least one order at
            // Start, even though Update guards an empty list.
            timeForNextOrder = movementOrders[0].waitBefore + Time.fixedTime;
        }

        // Update is called once per frame
        void Update()
        {
            if(Time.fixedTime>timeForNextOrder && movementOrders.Count!=0)
            {
                SetMovementOrder();
            }

            unitMovement.targetXPosition=targetXPos;
            unitMovement.MoveTowardsTarget();

            // The arrival animation waits until UnitMovement reports the unit is no longer
            // walking, then plays once and is cleared.
            if(toPlayAnimation!=null)
                if(!unitMovement.walking)
                {
                    unitAnimation.PlayAnimationPart(toPlayAnimation);
                    toPlayAnimation=null;
                }
        }

        void SetMovementOrder()
        {
            if(unitAnimation && unitAnimation.currentlyPlaying != null)
                unitAnimation.ReleaseAnimation();

            // When the order being popped is the last one, the next time is pushed to 999999 so no
            // further pop happens; for example, a wait of 2 on the second order issued at time 10
            // gives 12.
            timeForNextOrder = movementOrders.Count==1? 999999 : movementOrders[1].waitBefore + Time.fixedTime;

            targetXPos=movementOrders[0].targetXPos;

            // An empty name sets no arrival animation for this order.
            if(movementOrders[0].animationToSetOnArrival.Length >0)
            {
                toPlayAnimation=unitAnimation.GetID(movementOrders[0].animationToSetOnArrival);
            }

            movementOrders.RemoveAt(0);
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color=Color.cyan;
            if(movementOrders!=null)
                for(int i=0; i<movementOrders.Count; i++)
                {
                    Gizmos.DrawLine(new Vector3(movementOrders[i].targetXPos, -5000), new Vector3(movementOrders[i].targetXPos, 5000));
                }
        }
    }
}
