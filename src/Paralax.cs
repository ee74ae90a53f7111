using UnityEngine;

/// <summary>
/// Follows the camera in x by paralaxMulti: 0 stays put in the world, 1 moves fully with the
/// camera. The object stands at paralaxCenter when the camera is there. paralaxMulti matches a
/// depth behind the game plane (see ZPosAtParalaxMulti), as a perspective camera would show it.
/// </summary>
public class Paralax : MonoBehaviour
{
    /// <summary>
    /// Distance from the camera to the game plane (z = 0) used for the depth conversion.
    /// </summary>
    public const float cameraDistance = 10;

    public float paralaxMulti = 0.5f;
    /// <summary>
    /// The centre follows the parent's x (plus the starting offset from it) instead of staying
    /// fixed.
    /// </summary>
    public bool centerAtParent;

    [HideInInspector]
    public float paralaxCenter;

    bool centerSet;
    float offsetFromParent;

    /// <summary>
    /// The depth that moves by paralaxMulti.
    /// </summary>
    public float zPos
    {
        get { return ZPosAtParalaxMulti(paralaxMulti); }
    }

    /// <summary>
    /// Depth behind the game plane that appears to move with the camera by multi; e.g. 0.5 gives
    /// cameraDistance.
    /// </summary>
    public static float ZPosAtParalaxMulti(float multi)
    {
        return multi * cameraDistance / (1 - multi);
    }

    /// <summary>
    /// The inverse of ZPosAtParalaxMulti: how much an object at zPos moves with the camera.
    /// </summary>
    public static float MutliAtZPos(float zPos)
    {
        return zPos / (zPos + cameraDistance);
    }

    /// <summary>
    /// Sets the centre before Start would take it from the current position.
    /// </summary>
    public void SetCenterPreStart(float center)
    {
        paralaxCenter = center;
        centerSet = true;
    }

    public virtual void Start()
    {
        if (!centerSet)
        {
            paralaxCenter = transform.position.x;
        }
        if (transform.parent)
        {
            offsetFromParent = paralaxCenter - transform.parent.position.x;
        }
    }

    void LateUpdate()
    {
        UpdateParalax();
    }

    public virtual void UpdateParalax()
    {
        if (!CameraScript.instance)
        {
            return;
        }

        float center = centerAtParent && transform.parent ? transform.parent.position.x + offsetFromParent : paralaxCenter;
        float cameraX = CameraScript.instance.CameraParalaxPosition().x;
        transform.SetX(Mathf.LerpUnclamped(center, cameraX, paralaxMulti));
    }
}
