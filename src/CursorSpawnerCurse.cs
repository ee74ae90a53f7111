using UnityEngine;

/// <summary>
/// In shame boss' curse. Bunnies appear under the mouse cursor.
/// </summary>
public class CursorSpawnerCurse : MonoBehaviour
{
    /// <summary>
    /// Timer.
    /// </summary>
    private float timeForNextBunnySpawn;
    /// <summary>
    /// How many should be spawned per sec.
    /// </summary>
    [Range(0.25f, 50)]
    public float bunniesPerSecond = 4;

    /// <summary>
    /// Reset timer on intial state
    /// </summary>
    private void OnEnable()
    {
        timeForNextBunnySpawn = Time.time;
    }

    /// <summary>
    /// Spawn n more if time is satisfied.
    /// </summary>
    private void FixedUpdate()
    {
        // At most two spawns per physics step; if the rate is higher, the timer falls behind and
        // keeps catching up.
        for (int i = 0; i < 2; i++)
        {
            if (Time.time < timeForNextBunnySpawn) break;
            BunnyManager.SetRandomRace();
            BunnyManager.SpawnNew(UnitControl.mousePos, BunnyManager.GetRandomAge());
            // Adding to the scheduled time instead of resetting it keeps the average rate exact.
            timeForNextBunnySpawn += 1 / bunniesPerSecond;
        }
    }
}
