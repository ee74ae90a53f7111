using UnityEngine;

/// <summary>
/// Copies a prefab, and makes the copy a child of this object.
/// 
/// DOESNT NEED COMMENTS
/// </summary>
public class CopyAndMakeChild : MonoBehaviour
{
    public GameObject toCopy;

    void Start()
    {
        // The copy is parented to this transform, so the prefab's position is taken as local to
        // this object.
        GameObject newBall = Instantiate(toCopy, this.transform) as GameObject;
    }
}
