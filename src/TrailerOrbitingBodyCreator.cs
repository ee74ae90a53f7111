/*
 * Builds a ring of orbiting bunnies around orbitingBody and, on Space, turns one toward the
 * camera. CreateBunnies derives the ring from this object's offset to the body, and SpawnBunny
 * places and launches each bunny. Start must run it before Update touches the camera seeker.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TrailerOrbitingBodyCreator : MonoBehaviour
{
    public Transform orbitingBody;
    public TrailerOrbitingBunnies prefab;
    public int numberOfBunnies = 200;
    [HideInInspector] public Vector3 thisPos;
    [HideInInspector] public Vector3 thisTargetPos;
    [HideInInspector] public Vector3 thisDelta;
    [HideInInspector] public float angularDistanceBetweenBunnies;
    [HideInInspector] public Vector3 rotationAxis;
    public Bound1D distanceRange = new Bound1D(4,6);
    public float waveMagnitude = 1;
    public float waveFreq = 5;
    public Sprite[] sprites;
    public LoopedAnimation loopedAnim;
    CameraSeekingBunny camSeekingBunny;

	// Use this for initialization
	void Start ()
	{
	    CreateBunnies();
        prefab.gameObject.SetActive(false);
	}

    TrailerOrbitingBunnies SpawnBunny(float normBunnypos)
    {
        TrailerOrbitingBunnies newBunny = Instantiate(prefab.gameObject, orbitingBody).GetComponent<TrailerOrbitingBunnies>();
        Vector3 axis = rotationAxis;
        // Tilts the ring axis about Z by a sine of the bunny's place: t 0.3 with waveFreq 5 and
        // waveMagnitude 1 gives about 1 degree.
        axis = Quaternion.AngleAxis(Mathf.Sin(waveFreq * normBunnypos) * waveMagnitude, Vector3.forward) * axis;
        Vector3 bunnydelta = Quaternion.AngleAxis(normBunnypos * 360, axis) * thisDelta;
        bunnydelta = bunnydelta.normalized * distanceRange.RandomPoint();
        // Placed relative to thisTargetPos, the same local-position convention
        // TrailerOrbitingBunnies.delta uses.
        newBunny.transform.localPosition = thisTargetPos + bunnydelta;
        SpriteRenderer bunnyrend = newBunny.GetComponent<SpriteRenderer>();
        bunnyrend.sprite = sprites[Random.Range(0, sprites.Length)];
        // The tangential speed sqrt(aclAt1Dist/r) matches a circular orbit under the
        // inverse-square pull of TrailerOrbitingBunnies.acl; 20 at distance 5 gives 2.
        newBunny.vel = (Quaternion.AngleAxis(90, axis) * bunnydelta).normalized * Mathf.Sqrt(newBunny.aclAt1Dist / bunnydelta.magnitude);
        return newBunny;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            camSeekingBunny.enabled = true;
            var data = loopedAnim.animationParts;
            // Each Space press drops the last animation part.
            data.RemoveAt(data.Count - 1);
            loopedAnim.SetAnimationParts(data);
        }
    }

    public void CreateBunnies()
    {
        thisPos = transform.localPosition;
        thisTargetPos = orbitingBody.transform.localPosition;
        thisDelta = thisPos - thisTargetPos;
        angularDistanceBetweenBunnies = 360f / numberOfBunnies;
        // Perpendicular to both the offset and this object's up, so rotating the offset about it
        // sweeps a ring in their plane.
        rotationAxis = Vector3.Cross(thisDelta, transform.up);
        var bunnyInOrbit  = new TrailerOrbitingBunnies[numberOfBunnies];
        for (int i = 0; i < numberOfBunnies; i++)
        {
            bunnyInOrbit[i] = SpawnBunny((float) i / numberOfBunnies);
        }
        // The middle bunny, e.g. 100 of 200, gets the camera seeker, which stays disabled until
        // Space.
        camSeekingBunny = bunnyInOrbit[(int) (numberOfBunnies * 0.5f)].gameObject.AddComponent<CameraSeekingBunny>();
        camSeekingBunny.enabled = false;
    }
}
