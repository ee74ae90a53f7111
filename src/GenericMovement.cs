/*
 * Moves its object toward its flag every physics step through the sibling UnitMovement.
 */
using Game.AI;
using UnityEngine;

public class GenericMovement : MonoBehaviour
{
    private UnitMovement unitMovement;


    private void Awake()
    {
        unitMovement = GetComponent<UnitMovement>();
        
    }

    void FixedUpdate()
    {
        unitMovement.MoveTowardsFlag();
    }
}
