/*
 * Adds the range indicator chosen by indicatorType under this object in Awake, at its local
 * origin, and passes mouse-over, range and flag-manager calls on to it.
 */
using UnityEngine;

public class RangeHighlight : MonoBehaviour
{
    [HideInInspector]
    public RangeIndicator spriteChildrenAlpha;

    public enum IndicatorType
    {
        groundBasedIndicator,
        circleIndicator,
        attractorRangeIndicator
    }
    public IndicatorType indicatorType;
    void Awake()
    {
        GameObject m;
        if (indicatorType == IndicatorType.groundBasedIndicator)
        {
            m = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetRangeHighlight();
        }
        else if (indicatorType == IndicatorType.circleIndicator)
        {
            m = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBombRangeHighlight();
        }
        else
        {
            // attractorRangeIndicator falls to this branch and gets the carrot indicator.
            m = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCarrotRangeHighlight();
        }

        spriteChildrenAlpha = m.GetComponent<RangeIndicator>();
        m.transform.SetParent(transform);
        m.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// DropScript calls this every physics step while the flag is carried, which keeps the
    /// indicator active.
    /// </summary>
    public void MousedOver()
    {
        spriteChildrenAlpha.Activate();
    }

    public void SetRange(float range)
    {
        spriteChildrenAlpha.SetRange(range);
    }
    public void SetFlagManager(FlagManager flagManager)
    {
        spriteChildrenAlpha.SetFlagManager(flagManager);
    }
}
