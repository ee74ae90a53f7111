using UnityEngine;
using UnityEngine.SceneManagement;

public partial class MapHuricaneBunny : MonoBehaviour
{
    [HideInInspector]
    public Vector2 vel;

    // Update is called once per frame
    void Update()
    {
        // vel is cast to Vector3, so a 2D velocity leaves z unchanged.
        transform.localPosition += (Vector3)(vel * Time.deltaTime);
    }
}
