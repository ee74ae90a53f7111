/*
 * Moves each planet around rotationPivot about an axis tilted 8 degrees from up, easing the real
 * position toward a rotating target every frame. Switch negates every target, so the planets glide
 * to the opposite side of the local origin.
 */
using UnityEngine;

public class SwitchDomeOrbs : MonoBehaviour 
{
    public const float inclination = 8f;
    public static Vector3 rotationAxis = Quaternion.AngleAxis(inclination, Vector3.right) * Vector3.up;
    [System.Serializable]
	public class Planet
    {
		public GameObject planet;
		[HideInInspector] public Vector3 targetPosition;
		[HideInInspector] public SwitchDomeOrbs domeOrbs;
		public float xDistanceToZJump = 6.3f;
		bool infront;
		float zPos = 1f;
        public float speed = 60f;

		public void Start(SwitchDomeOrbs domeOrbs)
		{
			// The cast to Vector2 drops z, so targetPosition.z is 0 and Mathf.Sign(0) returns 1,
			// which makes zPos start at +1.
			targetPosition = (Vector2)planet.transform.localPosition;
			zPos = Mathf.Abs(zPos) * Mathf.Sign(targetPosition.z);
			this.domeOrbs = domeOrbs;
			// Overrides the Inspector value with 80% of the starting |x|; for example x = 5 gives
			// a threshold of 4.
			xDistanceToZJump = Mathf.Abs(planet.transform.localPosition.x) * 0.8f;
		}

		bool inZSwapArea = false;

		public void Update()
		{
			targetPosition = GameMath.RotateAround(targetPosition, domeOrbs.rotationPivot, Quaternion.AngleAxis(Time.deltaTime * speed, rotationAxis));

			Vector2 pos = planet.transform.localPosition;
			Vector2 targetPos = targetPosition;

			float xAbs = Mathf.Abs(pos.x);

			// The flag flips z once per crossing past the threshold rather than on every frame
			// beyond it, and it re-arms only after |x| drops back below.
			if (inZSwapArea && xAbs < xDistanceToZJump)
			{
				inZSwapArea = false;
			}
			if (!inZSwapArea && xAbs > xDistanceToZJump)
			{
				inZSwapArea = true;
				zPos *= -1f;
			}

			// Covers 10 × deltaTime of the remaining gap each frame, about a sixth at 60 fps, so a
			// switch glides instead of jumping.
			Vector3 pos3 = Vector2.Lerp(pos, targetPos, Time.deltaTime * 10);
			pos3.z = zPos;

			planet.transform.localPosition = pos3;
		}

		public void Switch()
		{
			targetPosition *= -1f;
		}
    }

    public Planet[] planets;

    public Vector3 rotationPivot;

	void Start () 
	{
        for(int i = 0; i < planets.Length; i++)
        {
            planets[i].Start(this);
            // Jitters each speed by ±10%, so planets set to equal speeds drift out of step.
            planets[i].speed *= Random.Range(0.9f, 1.1f);
        }
    }
	
	void Update () 
	{
        for (int i = 0; i < planets.Length; i++)
        {
            planets[i].Update();
        }
    }

    public void Switch()
    {
		for (int i = 0; i < planets.Length; i++)
		{
			planets[i].Switch();
		}
	}
}
