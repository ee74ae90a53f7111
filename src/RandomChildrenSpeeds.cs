/*
 * Spreads out child units: Awake shifts each SetFlagOnEnable child's xPos by a random amount
 * within ±3, and Start shifts each UnitMovement child's speed within ±speedVariation.
 */
using UnityEngine;
using Game.AI;

public class RandomChildrenSpeeds : MonoBehaviour
{
    public float speedVariation=2.5f;
    void Awake()
    {
        SetFlagOnEnable[] objs = GetComponentsInChildren<SetFlagOnEnable>();
        foreach(SetFlagOnEnable obj in objs)
            obj.xPos+=Random.Range(-3f,3f);
    }
    // Start is called before the first frame update
    void Start()
    {
       UnitMovement[] movs=GetComponentsInChildren<UnitMovement>();
       foreach(UnitMovement mov in movs)
       {
           mov.speed+=Random.Range(-speedVariation, speedVariation);
       }
    }

}
