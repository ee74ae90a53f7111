using UnityEngine;

/// <summary>
/// Empty component. Its Start and Update do nothing.
/// </summary>
public class LevelSizeManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
