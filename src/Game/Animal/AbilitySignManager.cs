/*
 * Declares an empty component with no state and no behaviour.
 */
using UnityEngine;

namespace Game.Animal{
public class AbilitySignManager : MonoBehaviour 
{

}
}
