/*
 * Base for a flag's range visual: SetRange sizes it, Activate shows it, and SetFlagManager records
 * the owning manager.
 */
using UnityEngine;

public abstract class RangeIndicator:MonoBehaviour
{
    [HideInInspector]
    public FlagManager flagManager;
    public abstract void SetRange(float range);
    public virtual void SetFlagManager(FlagManager flagManager)
    {
        this.flagManager = flagManager;
    }
    public abstract void Activate();
}
