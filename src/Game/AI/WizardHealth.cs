/*
 * A wizard Health that loses nothing when hit: Damage only fires OnGotHit, and EnableRabit fires
 * the rabbit event. At Start the first child is detached to the scene root.
 */
using UnityEngine;
using UnityEngine.Events;
using Game.AI.Upgrades;

namespace Game.AI 
{
	public	class	WizardHealth : Health 
	{

		[SerializeField]	public	UnityEvent	OnGotHit;
		[SerializeField]	public	UnityEvent	rabbit;

		protected	override	void Awake() {
			base.Awake();

		}

		protected	override	void Start() {
			transform.GetChild(0).SetParent(null);
		}

		protected	virtual	void Update () {
			
		}

		public override void Damage(float amount, Vector2 attackVector) {
			OnGotHit.Invoke();
		}

		public	void EnableRabit (){
			rabbit.Invoke();
		}
	}
}
