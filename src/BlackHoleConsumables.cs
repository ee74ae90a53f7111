using UnityEngine;
public class BlackHoleConsumables : MonoBehaviour
{
	public static BlackHoleConsumables instance;

	//the pull of the black hole is calculated by
	//Taking the acceleration at a point (based on distance)
	//Moving the point to the right (based on a curve and a global variable)
	//We use this to calculate a pertubed acceleration
	public AnimationCurve forceOverDistance;
	public float distanceForMinForce;
	public float maxForce = 10f;
	public AnimationCurve jitterPointLength;
	public float maxJitterPointLength;


	public AnimationCurve scaleAtDistance;
	public float distanceForMaxScale = 5f;


	public LoopedPartAnimation carrotStickAnimation;

	public static Vector2 AclAtPoint(Vector2 point)
	{
		// A missing or disabled hole gives no pull at all.
		if (instance && instance.isActiveAndEnabled)
		{
			Vector2 diff = (Vector2)instance.transform.position - point;
			float dist = diff.magnitude;
			// Curves are sampled on distance over distanceForMinForce, e.g. distance 10 with 20
			// samples at 0.5.
			float newForceMag = instance.forceOverDistance.Evaluate(dist / instance.distanceForMinForce) * instance.maxForce;
			float jitterPoint = instance.jitterPointLength.Evaluate(dist / instance.distanceForMinForce) * instance.maxJitterPointLength;
			// Adds a sideways offset, bending paths into a swirl; the result still has magnitude
			// newForceMag.
			Vector2 newDir = (diff + diff.normalized.AClockWiseRotate(90f) * jitterPoint).normalized * newForceMag;
			return newDir;
		}
		return Vector2.zero;
	}

	public static float ScaleAtPoint(Vector2 point)
	{
		// Unlike AclAtPoint, this still scales objects when the hole is disabled.
		if (instance)
		{
			Vector2 diff = (Vector2)instance.transform.position - point;
			float dist = diff.magnitude;
			return instance.scaleAtDistance.Evaluate(dist / instance.distanceForMaxScale);
		}
		// With no black hole, objects keep scale 1.
		return 1;
	}

	void Awake()
	{
		instance = this;
	}
	// Start is called before the first frame update
	void Start()
	{

	}

	void OnEnable()
	{
		carrotStickAnimation.SetSpeedMulti(1);
	}
	// Update is called once per frame
	void Update()
	{
		// Holds the music target volume at 0 every frame while active.
		Game.Audio.BackgroundMusic.targetVolume = 0;
	}
}
