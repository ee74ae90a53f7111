/*
 * When its object is destroyed during play, this spawns baby bunnies and registers an explosion at
 * that spot. It does nothing if popping is disabled, the application is quitting or the player is
 * not in game.
 */
using Game.AI;
using UnityEngine;

public class BunniesPopOnDestroy : MonoBehaviour
{
    public bool disablePop;

    public int bunniesToPopOnDeath = 8;

    public float deathBunniesSpeed = 15f;

    void OnDestroy()
    {
        if (disablePop)
        {
            return;
        }

        if (Application.isPlaying)
        {
            if (!BunnyManager.applicationQuitting)
            {
                if (PlayerScript.inGame)
                {
                    for (int i = 0; i < bunniesToPopOnDeath; i++)
                    {
                        BunnyManager.SetRandomRace();

                        // Scaling a point inside the unit circle gives each bunny a random
                        // direction and a speed from zero up to deathBunniesSpeed.
                        Vector2 dir = Random.insideUnitCircle * deathBunniesSpeed;

                        // Negating a negative y keeps each launch in the upper half-circle, so
                        // (3,-4) becomes (3,4).
                        if (dir.y < 0)
                        {
                            dir.y *= -1;
                        }

                        // Adding the normalized direction starts each baby one unit out from the
                        // centre along its launch line. SpawnNew can return null, hence the check.
                        var bunny = BunnyManager.SpawnNew((Vector2)transform.position + dir.normalized, BunnyStage.Baby);
                        if (bunny != null)
                        {
                            bunny.rigidBod.velocity = dir;
                        }
                    }

                    AiHelper.AddExplosion(transform.position, 10, 10);    
                }
            }
        }
    }
}
