/*
 * Raises the bunny hop power multiplier to 1.7 while present and restores 1 when destroyed.
 */
using UnityEngine;



using Game.Animal;




public class BunnyRage : MonoBehaviour
{
	void Start ()
    {
        Game.Animal.BunnyRandomMovement.hopPowerMulti = 1.7f;
    }



    void OnDestroy()
    {
        Game.Animal.BunnyRandomMovement.hopPowerMulti = 1f;
    }
}
