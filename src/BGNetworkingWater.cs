/*
 * Reads the renderer's material in Awake and assigns that same material back in Start.
 */
using UnityEngine;

public class BGNetworkingWater : MonoBehaviour
{
    MeshRenderer meshRend;
    Material mat;

    void Awake()
    {
        meshRend = GetComponent<MeshRenderer>();
        mat = meshRend.material;
    }

    void Start()
    {
        meshRend.material = mat;
    }
}
