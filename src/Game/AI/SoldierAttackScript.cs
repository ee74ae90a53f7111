using System.Collections;
using System.Collections.Generic;
using Game.Animation;
using UnityEngine;

namespace Game.AI{
    [RequireComponent(typeof(UnitMovement))]
    public class SoldierAttackScript : MonoBehaviour {
        public static List<SoldierAttackScript> instances;
        /// <summary>
        /// Reading this count also clears destroyed soldiers from the list.
        /// </summary>
        public static int numberOfSoldiers{
            get{
                if(instances==null)return 0;
                
                for(int i=instances.Count-1;i>=0;i--){
                    if(instances[i]==null)
                        instances.RemoveAt(i);
                }
                return instances.Count;
            }
        }

        [HideInInspector]public UnitMovement unitMovement;
        [HideInInspector]public Collider2D currentTarget;
        public float maxDetectionDistance=8;
        public Vector2 swordOffset=new Vector2(-0.45f,0.2f);
        public float attackRadius=0.8f;
        public float attackLeaWay=0.2f;
        public float distanceForDirectionRestriction=2f;
        public float attackDamage=5.5f;
        public float attackPushPower=6;
        [HideInInspector]public SpriteAnimation spriteAnimation;
        [HideInInspector]public AnimationPart swordAttack;
        
        void Awake(){
            unitMovement=GetComponent<UnitMovement>();
            spriteAnimation=GetComponent<SpriteAnimation>();
            if(instances==null){
                instances=new List<SoldierAttackScript>();
            }
            instances.Add(this);
            swordAttack=spriteAnimation.GetID("SoldierAttack");
        }
        void OnEnable(){
            // The updater coroutine stops when the object is disabled, so it is restarted on each
            // enable.
            StartCoroutine(TargetUpdater());
        }

        IEnumerator TargetUpdater(){
            while(true){
                yield return new WaitForSeconds(0.1f);
                UpdateTarget();
            }
        }

        public void UpdateTarget(){
            // Looks for enemies near the flag's X, not the soldier's own, so the soldier defends
            // its ordered point.
            RaycastHit2D hit=AiHelper.FindBunnyNearX(new Vector2(unitMovement.flagManager.flag.transform.position.x,transform.position.y),maxDetectionDistance);
            if(hit){
                currentTarget=hit.collider;
            }else{
                currentTarget=null;
            }
        }

        public void FixedUpdate(){
            // The soldier neither moves nor changes its approach while the sword animation plays.
            if(spriteAnimation.currentlyPlaying == swordAttack) return;
            if(currentTarget==null){
                unitMovement.MoveTowardsFlag();
                return;
            }
            float bunnyX=currentTarget.transform.position.x;
            float myX=transform.position.x;
            float flagX=unitMovement.flagManager.flag.transform.position.x;
            float distanceFromY=(bunnyX-myX);
            
            // When far away, the soldier goes to the side of the enemy that faces the flag. When
            // close, it goes to the side it is already on. For example, with swordOffset.x -0.45
            // and the soldier to the right of the enemy, it aims 0.45 to the enemy's right.
            if(Mathf.Abs(distanceFromY) > distanceForDirectionRestriction){
                if(flagX > bunnyX){
                    bunnyX+=Mathf.Abs(swordOffset.x);
                }else{
                    bunnyX-=Mathf.Abs(swordOffset.x);
                }
            }else if(distanceFromY < 0){
                bunnyX+=Mathf.Abs(swordOffset.x);
            }else{
                bunnyX-=Mathf.Abs(swordOffset.x);
            }
            float distFromBunny=bunnyX-myX;
            // Inside the leeway, the soldier turns toward the enemy and swings instead of moving
            // on.
            if(Mathf.Abs(distFromBunny) < attackLeaWay){
                unitMovement.Look(distanceFromY>0);
                InitiateAttack();
            }else{
                unitMovement.targetXPosition=bunnyX;
                unitMovement.MoveTowardsTarget();
            }
        }

        public void InitiateAttack(){
            spriteAnimation.PlayAnimationPart(swordAttack);
        }
        public void AttackDone(){
            Vector2 attackPos=(Vector2)swordOffset;
            if(unitMovement.spriteRend.flipX){
                attackPos.x=-attackPos.x;
            }
            // Hits physics layers 8 and 23. The offset is mirrored when the sprite is flipped.
            Collider2D[] targets=Physics2D.OverlapCircleAll((Vector2)transform.position+attackPos, attackRadius,LayerMasks.attackableByUnitsLayers);
            SoundEffects.PlaySwordSFX(transform.position);
            for(int i=targets.Length-1;i>=0;i--){
                if(!targets[i].attachedRigidbody) continue;
                
                Vector2 direction=targets[i].transform.position-transform.position;
                direction.y=Mathf.Abs(direction.y);
                Health health=targets[i].gameObject.GetComponent<Health>();
                health.Damage(attackDamage,direction.normalized*attackPushPower);
                // The dead target is dropped right away, without waiting for the 0.1 s updater.
                if(targets[i]==currentTarget && health.health<=0){
                    UpdateTarget();
                }
            }
        }

        public void OnDrawGizmosSelected() {
            Gizmos.color=Color.red;
            Gizmos.DrawWireSphere(transform.position+(Vector3)swordOffset,attackRadius);
        }
    }

}
