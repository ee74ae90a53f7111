using UnityEngine;

/// <summary>
/// Raises and lowers the bridges over its pit. normalisedAngle runs from 0 (closed: raised, the
/// pit cannot be crossed) to 1 (open: lowered across the pit) and moves toward the current state at
/// speed per second, turning every bridge with it.
/// </summary>
public class BridgeManager : MonoBehaviour
{
    public PitCreator.BridgeType bridgeType;
    public bool closed = true;
    /// <summary>
    /// Fraction of the full swing per second; 2 swings in half a second.
    /// </summary>
    public float speed = 0.5f;

    [HideInInspector]
    public float normalisedAngle;
    [HideInInspector]
    public Bridge[] bridges = new Bridge[0];
    [HideInInspector]
    public Pit pit;

    public bool hasBridges
    {
        get { return bridgeType != PitCreator.BridgeType.NoBridge; }
    }

    public bool hasLeftBridge
    {
        get { return bridgeType == PitCreator.BridgeType.LeftBridge || bridgeType == PitCreator.BridgeType.DoubleBridge; }
    }

    public bool hasRightBridge
    {
        get { return bridgeType == PitCreator.BridgeType.RightBridge || bridgeType == PitCreator.BridgeType.DoubleBridge; }
    }

    void Awake()
    {
        pit = GetComponentInChildren<Pit>(true);
        normalisedAngle = closed ? 0 : 1;
    }

    void Start()
    {
        // The bridges are built under this object before play, so they are all there by now.
        bridges = GetComponentsInChildren<Bridge>();
        for (int i = 0; i < bridges.Length; i++)
        {
            bridges[i].ForcedSetNormalizedAngle(normalisedAngle);
        }
    }

    void FixedUpdate()
    {
        float target = closed ? 0 : 1;
        if (normalisedAngle == target)
        {
            return;
        }

        normalisedAngle = Mathf.MoveTowards(normalisedAngle, target, speed * Time.deltaTime);
        for (int i = 0; i < bridges.Length; i++)
        {
            if (bridges[i])
            {
                bridges[i].SetNormalisedAngle(normalisedAngle);
            }
        }
    }

    /// <summary>
    /// Raises an open bridge or lowers a closed one.
    /// </summary>
    public void AlternateState()
    {
        closed = !closed;
    }

    /// <summary>
    /// Sets the starting state and puts the bridges straight there, without the swing.
    /// </summary>
    public void SetButtonState(bool closed)
    {
        this.closed = closed;
        normalisedAngle = closed ? 0 : 1;
        for (int i = 0; i < bridges.Length; i++)
        {
            if (bridges[i])
            {
                bridges[i].ForcedSetNormalizedAngle(normalisedAngle);
            }
        }
    }
}
