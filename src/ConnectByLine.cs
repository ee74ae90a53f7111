using UnityEngine;

/// <summary>
/// Draws a line between g1 and g2, flattened to this object's depth.
/// </summary>
public class ConnectByLine : MonoBehaviour
{
    LineRenderer line;
    public Transform g1,g2;
    // Use this for initialization
    void Start()
    {
        line = GetComponent<LineRenderer>();
    }
    
    // Update is called once per frame
    void Update()
    {
        Vector3 posG1 = g1.position;
        Vector3 posG2 = g2.position;
        // Both ends are put at this object's z so the line is not skewed in depth.
        posG1.z = posG2.z = transform.position.z;
        line.SetPosition(0, posG1);
        line.SetPosition(1, posG2);
    }
}
