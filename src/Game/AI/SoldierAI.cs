/*
 * Drives a melee soldier that walks along x toward a target point and swings at hittable colliders
 * near its sword. Each physics step looks for colliders in a circle around the sword offset and
 * starts the attack animation if it finds any while standing still; otherwise the soldier moves
 * toward the target. AttackCalculation clears inAttack so that movement resumes. It also damages
 * and pushes every rigidbody collider in the same circle, plays a slash sound and reports each hit
 * through onBunnyAttack. A static list tracks soldiers, and static audio clips are loaded once and
 * shared.
 */
using System.Collections.Generic;
using Game.AI.Upgrades;
using UnityEngine;
using UnityEngine.Events;
namespace Game.AI{
using Game.Animation;
    public class SoldierAI : GameUnit {

        /// <summary>
        /// Soldiers add themselves in Awake, and destroyed soldiers stay in the list until
        /// CheckForNulls prunes them.
        /// </summary>
        public static List<SoldierAI> instances;
        /// <summary>
        /// 1 &lt;&lt; 8 is 256, a layer mask that selects layer 8 alone.
        /// </summary>
        [SerializeField]public const int hittable = 1 << 8;
        [SerializeField]public float speed = 2;
        [SerializeField]public float range = 1f;
        [SerializeField]public Vector3 swordOffset=Vector3.zero;
        [SerializeField]public float damage = 5f;
        [SerializeField]public float pushPower=3;
        [SerializeField]public bool allowToAttack=true;
        [HideInInspector]public bool allowToMove=true;
    
        /// <summary>
        /// Only the target's x is stored, and the getter fills in the soldier's current y and z.
        /// </summary>
        [HideInInspector]public float _targetPoint;
        [HideInInspector]public Animator animator;
        [HideInInspector]public SpriteRenderer spriteRend;
        [HideInInspector]public float lastTimeStanding;
        [HideInInspector]public bool inAttack;
        [HideInInspector]public UnityEvent onOrder;
        [HideInInspector]public SoldierHunt soldierHunt;
        [HideInInspector]public FlagManager flagManager;
        [HideInInspector]public SoldierUpgrader soldierUpgrader;

        public static AudioClip[] audioClips;
		public static AudioClip[] swordSlash;

        public virtual Vector3 targetPoint{
            get{
                Vector3 startPos=transform.position;
                startPos.x=_targetPoint;
                return startPos;
            }
            // Besides storing x, the setter faces the sprite toward the target and mirrors the
            // sword offset. For example, with swordOffset.x of 0.5 and a target to the left, flipX
            // becomes true and swordOffset.x becomes -0.5.
            set{
                Vector3 newPos=value-transform.position;
                if(newPos.x > 0){
                    spriteRend.flipX=false;
                    swordOffset.x=Mathf.Abs(swordOffset.x);
                }else if(newPos.x < 0){
                    spriteRend.flipX=true;
                    swordOffset.x=-Mathf.Abs(swordOffset.x);
                }else{return;}
                _targetPoint=value.x;
                gameObject.SendMessage("TargetManualChange",SendMessageOptions.DontRequireReceiver);
            }
        }

        public static void CheckForNulls(){
            if(instances==null){
                instances=new List<SoldierAI>();
            }else{
                // Iterates backwards so that RemoveAt does not shift entries that have not been
                // checked yet.
                for(int i=instances.Count-1;i>=0;i--){
                    if(instances[i]==null)
                        instances.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Loads each clip set only while it is still null, so repeated calls from every soldier's
        /// Awake load the clips only once; swordSlash may end up empty.
        /// </summary>
        public static void IntializeAudio(){
            if(audioClips==null){
                audioClips=new AudioClip[3];
                audioClips[0]=Resources.Load<AudioClip>("AudioFiles/ingamenarrator/Narratorsoldieringame1");
                audioClips[1]=Resources.Load<AudioClip>("AudioFiles/ingamenarrator/Narratorsoldieringame2");
                audioClips[2]=Resources.Load<AudioClip>("AudioFiles/ingamenarrator/Narratorsoldieringame3");
            }
            if(swordSlash==null){
                swordSlash=Resources.LoadAll<AudioClip>("Sfx/Sword");
            }
        }
        public bool Walking{
            get{
                return animator.GetFloat("Speed")>0.1f;
            }
        }

        /// <summary>
        /// Setting false does nothing. inAttack is cleared only in AttackCalculation, so the
        /// trigger fires once per swing and never while the walk speed is above 0.1.
        /// </summary>
        public bool Attacking{
            set{
                if(value){
                    if(!inAttack){
                        if(!Walking){
                            animator.SetTrigger("Attack");
                            inAttack=true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Later code uses these components without null checks, so they must be present on the
        /// same object.
        /// </summary>
        protected virtual void Awake(){
            if(instances==null){
                instances=new List<SoldierAI>();
            }
            instances.Add(this);
            IntializeAudio();
            spriteRend=GetComponent<SpriteRenderer>();
            soldierHunt=GetComponent<SoldierHunt>();
            onBunnyAttack=new OnBunnyAttack();
            onOrder=new UnityEvent();
            animator=GetComponent<Animator>();
            flagManager=GetComponent<FlagManager>();
            soldierUpgrader=GetComponent<SoldierUpgrader>();
        }
        public virtual void Start(){
            SetSpriteToGround.CallOnSprite(spriteRend);
            // Makes the target the current x so the soldier starts at rest instead of walking
            // toward x = 0.
            _targetPoint=transform.position.x;
            targetPoint=transform.position;
            PlaySound();
            soldierHunt.enabled=true;
        }

        void FixedUpdate(){
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position+swordOffset, range, hittable);
            // With allowToAttack false, no new attack starts even when targets are in range.
            Attacking=cols.Length > 0 && allowToAttack;

            MoveToTarget();
        }

        /// <summary>
        /// Snaps the animator to idle within 0.001 of the target. While an attack is in progress
        /// the soldier holds position. MoveTowards never overshoots, and because targetPoint shares
        /// y and z the motion is only along x. For example, speed 2 with a 0.02 s physics step
        /// moves 0.04 per step.
        /// </summary>
        public void MoveToTarget(){
            float xDist=_targetPoint-transform.position.x;
            if(Mathf.Abs(xDist) < 0.001f){
                animator.SetFloat("Speed",0);
                return;
            }
            if(inAttack)return;
            animator.SetFloat("Speed",speed);
            transform.position=Vector3.MoveTowards(transform.position,targetPoint , speed*Time.deltaTime);
        }
        
        public virtual void AttackCalculation(){
            // Queries the circle again at the moment of the strike, so only targets still in range
            // are hit.
            Collider2D[] cols=Physics2D.OverlapCircleAll(transform.position+swordOffset,range,hittable);
            inAttack=false;
            if(swordSlash.Length>0){
                SoundEffects.Play(swordSlash[Random.Range(0,swordSlash.Length)],true);
            }
            for(int i=cols.Length-1;i>=0;i--){
                if(!cols[i].attachedRigidbody) continue;
                
                Vector2 direction=cols[i].transform.position-transform.position;
                // Forcing y to be non-negative means knockback never pushes downward. For example,
                // an offset of (-1, -1) becomes (-1, 1), and with pushPower 3 the push is about
                // (-2.12, 2.12).
                direction.y=Mathf.Abs(direction.y);
                // Assumes every hit collider carries a Health on the same object.
                Health health=cols[i].gameObject.GetComponent<Health>();
                health.Damage(damage,direction.normalized*pushPower);
                onBunnyAttack.Invoke(health);
            }
        }
        
        public override void OrderTo(Vector3 point){ 
            // When movement is disallowed, the order is dropped and onOrder is not raised.
            if(allowToMove){
                targetPoint=point;
                onOrder.Invoke();
            }
        }
        public override void Selected(bool isSelected){
            if(isSelected)PlaySound();
            // The first child is shown only while the soldier is selected.
            transform.GetChild(0).gameObject.SetActive(isSelected);
        }
        public override AudioClip[] clips(){
            return audioClips;
        }

        public void AllowToMove(bool allow){
            allowToMove=allow;
        }
        protected virtual void OnDrawGizmos() {
            Gizmos.DrawWireSphere(transform.position+swordOffset, range);
        }

        public OnBunnyAttack onBunnyAttack;
        public class OnBunnyAttack : UnityEvent<Health>{ }
    }
}
