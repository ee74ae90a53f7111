/*
 * A Game.AI MonoBehaviour whose Update hook runs no code.
 */
using UnityEngine;

namespace Game.AI
{
    public class AIStateMachine : MonoBehaviour
    {
        void Update()
        {
            
        }
    }
}
