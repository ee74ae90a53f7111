/*
 * Pressing C bursts giant sweets out from this object. Each sweet appears near the object, gets a
 * random direction, speed 10 and spin, and shrinks away after AfterTime seconds.
 */
using UnityEngine;

public class CandyExplosion : MonoBehaviour
{
    public int numberOfCandies = 40;
    public float AfterTime = 5;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            CreateCandyExplosion();
        }
    }

    public void CreateCandyExplosion()
    {
        for (int i = 0; i < numberOfCandies; i++)
        {
            CreateCandy();
        }
    }

    public void CreateCandy()
    {
        GameObject sweet = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetRandomGiantSweet();

        CallAfterTime call = sweet.AddComponent<CallAfterTime>();
        call.afterTime.AddListener(delegate
                  {
                      ShrinkAndDestroy.ShrinkObj(sweet);
                  });
        call.time = AfterTime;
        call.unscaledTime = false;

        // Each sweet is placed within 0.4 units of the spawner, then its z is flattened to 0.
        sweet.transform.position = transform.position + (Vector3)(UnityEngine.Random.insideUnitCircle * 0.4f);
        sweet.transform.SetZ(0);

        Rigidbody2D rigidBod = sweet.GetComponent<Rigidbody2D>();

        // Random.Range with int arguments excludes the maximum, so the angle runs from -180 to 179
        // degrees before the speed of 10 is applied.
        rigidBod.velocity = GameMath.AClockWiseRotate(Vector2.up, (UnityEngine.Random.Range(-180, 180))) * 10f;
        rigidBod.angularVelocity = UnityEngine.Random.Range(-100, 100);
    }
}
