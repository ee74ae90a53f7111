/*
 * Spawning override that always reports position (-0.14, 0) and is never useable.
 */
using UnityEngine;

public class OneWeaknessPlayerAttack : MonoBehaviour, NetworkingPlayer.SpawningOverrideController
{
    public Vector2 Pos()
    {
        return new Vector2(-.14f, 0);
    }

    public  bool Useable()
    {
        return false;
    }
}
