/*
 * Declares an empty component and AIMindState, whose hooks do nothing and whose entry check always
 * allows entry.
 */
using UnityEngine;

public class OneWeaknessPlayer : MonoBehaviour
{
}

public class AIMindState
{
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {

    }

    public virtual void MakeDecision()
    {
    }

    public virtual bool AllowedToEnterState() { return true; }
}
