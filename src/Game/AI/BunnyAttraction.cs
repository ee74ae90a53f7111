/*
 * Scene markers that affect nearby bunnies according to their x distance. JumpAttractor returns a
 * signed horizontal pull, and JumpInducer returns a change to the time between jumps. Each keeps
 * its full effect out to distanceForDropOff, then fades linearly by dropOff per unit until it
 * reaches zero. Both cache their x in Update so queries read a stored position, and both can draw
 * the falloff as vertical gizmo lines whose opacity follows the effect.
 */
using UnityEngine;

namespace Game.AI
{
	public class JumpAttractor : BunnyAttractorTemplate
	{
		public bool gizmos;
		public bool repulse;
		[HideInInspector]
		public float xPos;
		public float effectiveRange;
		public const float minForEffectiveRange = 0.4f;
		[Header("0.5f means they will definetly travel towards him (Assuming they are right next to him)")]
		[Range(-1f, 1f)]
		public float intialAttraction = 0.5f;
		[Header("The distance at which the drop off will begin")]
		[Range(0f, 150f)]
		public float distanceForDropOff = 1f;
		[Header("Drop off per unit distance")]
		[Range(0f, 0.2f)]
		public float dropOff = 0.028f;

		public void SetDistanceForDropOff(float distanceForDropoff)
		{
			distanceForDropOff = distanceForDropoff;
			if (Mathf.Abs(intialAttraction) < minForEffectiveRange)
			{
				effectiveRange = distanceForDropOff;
			}
			else
			{
				// effectiveRange is where the magnitude falls to minForEffectiveRange. For
				// example, attraction 0.5, dropOff 0.028 and a drop-off distance of 1 give 1 +
				// 0.1/0.028 ≈ 4.57 units. Weaker attractors count only inside the flat zone.
				effectiveRange = distanceForDropOff + (Mathf.Abs(intialAttraction) - minForEffectiveRange) / dropOff;
			}
		}

		private void Start()
		{
			SetDistanceForDropOff(distanceForDropOff);
		}

		public void Update()
		{
			xPos = base.transform.position.x;
		}

		public override float AttractingModifier(float xPos)
		{
			float delta = AiHelper.FastestDeltaToPoint(xPos, this.xPos);
			// A negative delta is taken to mean the attractor lies left of the queried point.
			bool attractorToLeft = delta < 0f;
			float distance = (attractorToLeft ? (0f - delta) : delta);
			// With defaults this is 0.5/0.028 + 1 ≈ 18.9 units. At distance 10 the modifier is 0.5
			// − 9 × 0.028 = 0.248.
			float fadeEndDistance = Mathf.Abs(intialAttraction) / dropOff + distanceForDropOff;
			float modifier;
			if (distance > fadeEndDistance)
			{
				modifier = 0f;
			}
			else
			{
				modifier = intialAttraction;
				if (distance > distanceForDropOff)
				{
					// Multiplying by the sign moves a negative attraction up toward zero as well.
					modifier -= (distance - distanceForDropOff) * dropOff * Mathf.Sign(intialAttraction);
				}
			}
			// The value is negated when the on-left flag equals repulse, so a repulsing attractor
			// gives the opposite sign of an attracting one at the same spot.
			return (attractorToLeft == repulse) ? (0f - modifier) : modifier;
		}

		public void OnDrawGizmosSelected()
		{
			if (!gizmos)
			{
				return;
			}
			xPos = base.transform.position.x;
			Color color = (repulse ? Color.red : Color.yellow);
			Gizmos.color = color;
			Gizmos.DrawLine(new Vector3(xPos - distanceForDropOff - 1f, 1f), new Vector3(xPos + distanceForDropOff + 1f, 1f));
			for (float offset = -70f; offset < 70f; offset += 1f)
			{
				if (offset != 0f)
				{
					float lineX = offset + xPos;
					// Lines start one unit outside the flat zone on each side and step one unit
					// out to about 70 units beyond it.
					lineX += ((offset < 0f) ? (0f - distanceForDropOff) : distanceForDropOff);
					// Alpha is twice the pull, so the default 0.5 draws fully opaque.
					color.a = Mathf.Abs(AttractingModifier(lineX) * 2f);
					Gizmos.color = color;
					Gizmos.DrawLine(new Vector3(lineX, 5000f), new Vector3(lineX, -5000f));
				}
			}
		}
	}
	public class JumpInducer : BunnyJumpInducerTemplate
	{
		public bool gizmos;
		[HideInInspector]
		public float xPos;
		[Range(-4f, 4f)]
		[Header("seconds added to the bunnies jumping time (Less means less time between jumps)")]
		public float intialJumpEffect = -4f;
		[Range(0f, 150f)]
		[Header("The distance at which the drop off will begin")]
		public float distanceForDropOff = 1f;
		[Range(0f, 4f)]
		[Header("Drop off per unit distance")]
		public float dropOff = 0.2f;

		public void Update()
		{
			xPos = base.transform.position.x;
		}

		public override float JumpModifier(float xPos)
		{
			float delta = this.xPos - xPos;
			bool inducerToLeft = delta < 0f;
			float distance = (inducerToLeft ? (0f - delta) : delta);
			float signedDropOff = dropOff;
			float effectSize = intialJumpEffect;
			// The sign is split off so the fade length uses the magnitude while the drop off moves
			// the value toward zero. With −4 and 0.2, the effect fades over 20 units past the flat
			// zone; at distance 11 the result is −4 + 10 × 0.2 = −2.
			if (effectSize < 0f)
			{
				signedDropOff = 0f - signedDropOff;
				effectSize = 0f - effectSize;
			}
			float fadeEndDistance = effectSize / dropOff + distanceForDropOff;
			float result;
			if (distance > fadeEndDistance)
			{
				result = 0f;
			}
			else
			{
				result = intialJumpEffect;
				if (distance > distanceForDropOff)
				{
					result -= (distance - distanceForDropOff) * signedDropOff;
				}
			}
			return result;
		}

		public void OnDrawGizmosSelected()
		{
			if (!gizmos)
			{
				return;
			}
			xPos = base.transform.position.x;
			Color color = Color.green;
			Gizmos.color = color;
			Gizmos.DrawLine(new Vector3(xPos - distanceForDropOff - 1f, 1f), new Vector3(xPos + distanceForDropOff + 1f, 1f));
			for (float offset = -70f; offset < 70f; offset += 1f)
			{
				if (offset != 0f)
				{
					float lineX = offset + xPos;
					lineX += ((offset < 0f) ? (0f - distanceForDropOff) : distanceForDropOff);
					// Alpha is the share of the full effect left at that x.
					color.a = Mathf.Abs(JumpModifier(lineX) / intialJumpEffect);
					Gizmos.color = color;
					Gizmos.DrawLine(new Vector3(lineX, 5000f), new Vector3(lineX, -5000f));
				}
			}
		}
	}
}
