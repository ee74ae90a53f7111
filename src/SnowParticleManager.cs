/*
 * Sizes a snow particle system to the level and runs a pool of TurbulanceController objects that
 * sweep across it. Start sets the emitter width and rate from the level width and builds enough
 * controllers to cover overlapping sweeps. Update then starts a new sweep at a fixed interval,
 * reusing controllers in round-robin order between two random points ordered by windDirection.
 */
using UnityEngine;

public class SnowParticleManager : MonoBehaviour {

	public float turbLength = 2;
	const float segmentWidth = 50;
	public float snowPerUnit = 1;
	[Header("Per 50 units")]
	public float avgTimeBetweenTurbulances;
	public float windDirection = -5;
	public GameObject windGen;
	ParticleSystem particleSys;

	Bound1D lvlBound;
	[HideInInspector]
	public TurbulanceController[] turbulanceControllers;
	[HideInInspector]
	public int indexOfNextTurbulanceController = 0;
	[HideInInspector]
	public float timeTillNextTurb = 0;
	[HideInInspector]
	public float levelWideTimeBetweenTurb;

	Vector2 randomPointInLevel { get { return new Vector2(lvlBound.RandomPoint (), UnityEngine.Random.Range(GroundSpriteCreator.groundYPosition, 15.577623f)); } }

	private void Start() {
		lvlBound = CameraScript.levelBound;
		var particlesToSpawn = (int)(snowPerUnit * lvlBound.width);

		// Sweeps overlap by turbLength over the interval. For width 200, turbLength 2 and average
		// 4: 200/50·2/4 + 1 = 3 controllers. The interval is 4/200·50 = 1 s, so at most two sweeps
		// run at once.
		var numOfControllers = (int)((lvlBound.width) / segmentWidth * turbLength / avgTimeBetweenTurbulances) + 1;
		levelWideTimeBetweenTurb = avgTimeBetweenTurbulances / lvlBound.width * segmentWidth;

		particleSys = GetComponent<ParticleSystem> ();
		var shape = particleSys.shape;
		var scale = shape.scale;
		scale.x = CameraScript.levelBound.width + 70;
		transform.SetX (lvlBound.center);
		shape.scale = scale;
		var emision = particleSys.emission;
		emision.rateOverTime = particlesToSpawn;
		windGen.transform.SetLocalZ (0);

		turbulanceControllers = new TurbulanceController[numOfControllers];
		turbulanceControllers [0] = windGen.AddComponent<TurbulanceController> ();

		for (int i = 1; i < turbulanceControllers.Length; i++) {
			// Clones windGen's object, with its components, as children of this manager.
			turbulanceControllers [i] = Instantiate (turbulanceControllers [0].gameObject, transform).GetComponent<TurbulanceController> ();
		}
	}

	void Update () {
		timeTillNextTurb -= Time.deltaTime;
		// timeTillNextTurb starts at 0, so the first sweep begins on the first frame.
		if (timeTillNextTurb < 0) {
			timeTillNextTurb = levelWideTimeBetweenTurb;
			StartNextTurbulance ();
		}
	}

	void StartNextTurbulance () {
		// Round robin: a controller that is still sweeping restarts with the new path.
		var turbController = turbulanceControllers [indexOfNextTurbulanceController];
		indexOfNextTurbulanceController++;
		if (indexOfNextTurbulanceController >= turbulanceControllers.Length) {
			indexOfNextTurbulanceController = 0;
		}

		var point1 = randomPointInLevel;
		var point2 = randomPointInLevel;

		// Negative windDirection starts from the point with larger x, so sweeps move right to
		// left; otherwise they move left to right.
		if ((point1.x > point2.x) == (windDirection < 0)) {
			turbController.StartSwipe (point1, point2, turbLength);
		}else {
			turbController.StartSwipe (point2, point1, turbLength);
		}
	}
}
