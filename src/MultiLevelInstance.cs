/*
 * A MonoBehaviour whose Start and Update bodies are empty, so attaching it runs no logic.
 */
using UnityEngine;
using Game.AI;
public class MultiLevelInstance : MonoBehaviour
{
    void Start()
    {
    }
    void Update()
    {
      
    }
}
