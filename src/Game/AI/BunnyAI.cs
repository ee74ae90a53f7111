/*
 * Moves a bunny by hopping at randomized intervals. Each fixed step checks whether the scheduled
 * hop time has passed; if so, it pushes the rigidbody with an impulse along hopVector, mirrors x
 * on a coin flip, sets the sprite facing and schedules the next hop. The behaviour reports itself
 * usable only while a castle gate instance exists.
 */
using UnityEngine;

namespace Game.AI
{
	public class BunnyAI : Animal.AnimalMovement
	{
		[SerializeField]
		public float timeBetweenHops;
		[SerializeField]
		public float hopPower;
		[SerializeField]
		public Vector2 hopVector;

		public BunnyAI()
		{
			timeBetweenHops = 3.5f;
			hopVector = new Vector2(1f, 2f);
			hopPower = 5f;
		}

		public override void OnEnter()
		{
		}

		public override int Priority()
		{
			return 2;
		}

		public override void MovementFixedUpdate()
		{
			HopHandeling();
		}

		public override bool Useable()
		{
			return Castle.Gate.instance != null;
		}

		public float TimeForNextJump()
		{
			return 99999f;
		}

		public override void Awake()
		{
			base.Awake();
			spriteRend.color = Color.white;
			// The ±1 s jitter spreads the bunnies out: with the 3.5 s default, the first hop lands
			// 2.5 to 4.5 s after Awake.
			timeOfNextJump = Time.fixedTime + timeBetweenHops + Random.Range(-1f, 1f);
		}

		private void HopHandeling()
		{
			if (Time.fixedTime > timeOfNextJump)
			{
				Vector2 hop = hopVector;
				if (Random.value > 0.5f)
				{
					hop.x = 0f - hop.x;
					LookTowards(right: true);
				}
				else
				{
					LookTowards(right: false);
				}
				// Normalizing makes hopPower the whole impulse size whatever hopVector's length:
				// (1,2) becomes about (0.447, 0.894), and times 5 that is about (2.24, 4.47).
				rigid.AddForce(hop.normalized * hopPower, ForceMode2D.Impulse);
				timeOfNextJump = Time.fixedTime + timeBetweenHops + Random.Range(-1f, 1f);
			}
		}

		public void LookTowards(bool right)
		{
			spriteRend.flipX = !right;
		}

		public void HopInDirection(bool left)
		{
			Vector2 hop = hopVector;
			if (left)
			{
				hop.x = 0f - hop.x;
				LookTowards(right: true);
			}
			else
			{
				LookTowards(right: false);
			}
			rigid.AddForce(hop.normalized * hopPower, ForceMode2D.Impulse);
		}
	}
}
