/*
 * Spawns bunny sprites in spiral arms around this object and bends their velocities each frame
 * with a swirling pull. Start clones the prefab into numberOfSpirals arms, each bunny starting
 * with a velocity along the local pull. Update then applies per-bunny drag and AclAtDistance to
 * each bunny inside range.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MapHuricane : MonoBehaviour
{
    public int numberOfBunnies = 1000;
    public Sprite[] sprites;
    public SpriteRenderer bunnyPrefab;
    public float maxForce = 2;
    public float forceAngle = 45;
    public float drag = 0.01f;

    public AnimationCurve attractionOverRange;
    public float range;

    public int numberOfSpirals = 5;
    public float randomness = 2;
    public float dragBasedOnIndex = 0.3f;
    public Bound1D spawningDistance;

    MapHuricaneBunny[] mapHuricaneBunnies;

    public Vector2 AclAtDistance(Vector2 localPos)
    {
        // The direction is the position rotated by forceAngle degrees; the strength is
        // attractionOverRange sampled at distance/range, times maxForce.
        return localPos.AClockWiseRotate(forceAngle).normalized * attractionOverRange.Evaluate(localPos.magnitude/range) * maxForce;
    }

    void Start()
    {
        SpawnTheBunnies();
    }

    void SpawnTheBunnies()
    {
        mapHuricaneBunnies = new MapHuricaneBunny[numberOfBunnies];
        float spawningRadiusArea = spawningDistance.max * spawningDistance.max * Mathf.PI;
        for (int i = 0; i < numberOfSpirals; i++)
        {
            Vector2 startRot = Vector2.up.AClockWiseRotate(GameMath.Map(i, 0, numberOfSpirals, 0f, 360f));
            // Integer division: 1000 bunnies in 3 arms gives 333 each, so slot 999 stays null and
            // Update skips it.
            for (int j = 0; j < mapHuricaneBunnies.Length / numberOfSpirals; j++)
            {
                GameObject newBun = Instantiate(bunnyPrefab.gameObject, transform);
                MapHuricaneBunny bun = newBun.AddComponent<MapHuricaneBunny>();
                SpriteRenderer renderer = newBun.GetComponent<SpriteRenderer>();
                renderer.sprite = sprites[Random.Range(0, sprites.Length)];
                float randomRadius = Random.Range(0f, spawningRadiusArea);
                float radius = Mathf.Sqrt(randomRadius/ Mathf.PI);
                Vector2 angle = Vector2.up.AClockWiseRotate(Random.Range(0f,360f));
                // Arm direction times a distance from spawningDistance, plus jitter of up to
                // randomness units.
                Vector2 pos = startRot * spawningDistance.RandomPoint() + Random.insideUnitCircle * randomness;
                bun.transform.localPosition = pos;
                Vector2 acl = AclAtDistance(pos);
                // Speed is sqrt(|acl|/|pos|), e.g. acl 2 at distance 8 gives 0.5.
                bun.vel = acl.normalized * Mathf.Sqrt(acl.magnitude / pos.magnitude);
                mapHuricaneBunnies[j + i * mapHuricaneBunnies.Length / numberOfSpirals] = bun;
            }
        }
        bunnyPrefab.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        for (int j = 0; j < mapHuricaneBunnies.Length; j++)
        {
            MapHuricaneBunny mapHuricaneBunny = mapHuricaneBunnies[j];
            if (mapHuricaneBunny == null) continue;

            Vector2 localPos = mapHuricaneBunny.transform.localPosition;
            // Bunnies beyond range get neither drag nor acceleration and keep their velocity.
            if(localPos.magnitude > range) continue;
            // Drag varies with index: j 0 gives drag alone, and j near 78 adds the full
            // dragBasedOnIndex; where the sine is negative enough, the factor drops below zero and
            // speeds the bunny up.
            mapHuricaneBunny.vel *= 1 - (drag + Mathf.Sin(j/50f) * dragBasedOnIndex) * Time.deltaTime;
            mapHuricaneBunny.vel += AclAtDistance(localPos) * Time.deltaTime;
        }
    }

    void OnEnable()
    {
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(transform.position, spawningDistance.min);
        Gizmos.DrawWireSphere(transform.position, spawningDistance.max);
    }
}
