/*
 * A tutorial soldier that turns the player's first order near the wizard into a scripted approach.
 * The targetPoint setter catches that order, stops the soldier just beside the wizard, dims and
 * disables its flag, and fires OnNearWizardTargeted. Every other order passes to the base setter.
 * Update then allows attacking timeBeforeAttack seconds after the caught order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game.AI
{
	public class SoldierAITutorial : SoldierAI {

		public		Transform	wizard;

		public		float		distanceToClickFromWizard		=	5;
		public		float		distanceToStopFrom				=	1;
		public		UnityEvent	OnNearWizardTargeted;
		public		float		timeBeforeAttack				=	3;

		[HideInInspector]
		public		bool			clickedOnWizard				=	false;
		/// <summary>
		/// Infinity keeps Time.time minus this value at negative infinity, so Update never allows
		/// attacks before the order is given.
		/// </summary>
		[HideInInspector]
		public		float			timeOfOrder					=	float.PositiveInfinity;

		[HideInInspector]
		public		SpriteRenderer[]	flagSprites;
		[HideInInspector]
		public		SoldierReturnToCastle	soldierReturn;

		public	override	Vector3		targetPoint {
			get{
				return	base.targetPoint;
			}

			set {
				// Example: with the wizard at x 10 and distanceToClickFromWizard 5, a click at x
				// 13 is caught (a gap of 3) and the target moves to x 11. A click at x 16 goes to
				// the base setter instead.
				if(Mathf.Abs(value.x - wizard.position.x) < distanceToClickFromWizard && !clickedOnWizard) {

					clickedOnWizard			=	true;
					value.x					=	wizard.position.x + distanceToStopFrom;
					timeOfOrder				=	Time.time;

					base	                .OrderTo(value);

					SoldierHunt hunt		=	GetComponent<SoldierHunt>();
					if( hunt != null) {

						flagSprites				=	hunt.flagManager.flag.GetComponentsInChildren<SpriteRenderer>();
						Collider2D[]	colls	=	hunt.flagManager.flag.GetComponentsInChildren<Collider2D>();
						hunt.flagManager.flag.Released();
						
						// The flag can no longer be clicked and is faded to 20% alpha, and the
						// hunt behaviour is turned off.
						foreach(Collider2D coll in colls) {
							coll.enabled	=	false;
						}

						foreach(SpriteRenderer renderer in flagSprites) {
							Color color		=	renderer.color;
							color			.a	=	0.2f;
							renderer			.color	=	color;

							UnitControl		.GUISelected	=	null;
						}
						
						hunt		.enabled	=	false;
					}

					OnNearWizardTargeted    .Invoke();
					// Listeners are cleared right after firing, so each of them runs only once.
					OnNearWizardTargeted	.RemoveAllListeners();


				}else {
					base.targetPoint = value;
				}
			}
		}

		public	virtual	void	Update() {

			if(Time.time - timeOfOrder > timeBeforeAttack) {
				allowToAttack	=	true;
			}
		}

		public	override	AudioClip[]	clips() {
			return	null;
		}

		protected	override	void	Awake() {
			base.Awake();
			soldierReturn	=	GetComponent<SoldierReturnToCastle>();
			GetComponent<SoldierEnterence>().heighlightOnEnerance	=	true;
		}

		protected	void	OnDrawGizmosSelected() {
			base                .OnDrawGizmos();
			// Marks the click zone with two vertical lines, at the wizard's x plus and minus
			// distanceToClickFromWizard.
			Vector3	a         =   new	Vector3(wizard.position.x + distanceToClickFromWizard, 100, 4);
			Vector3	b	=	new	Vector3(wizard.position.x + distanceToClickFromWizard, -100, 4);
			Gizmos.DrawLine(a , b);

			a   .x -= distanceToClickFromWizard*2;
			b   .x -= distanceToClickFromWizard*2;
			Gizmos.DrawLine(a, b);
		}
	}
}
