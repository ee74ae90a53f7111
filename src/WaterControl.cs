using UnityEngine;

/// <summary>
/// Keeps the water texture at its natural size when the water is stretched in x: the texture
/// repeats once per tileWidth world units.
/// </summary>
public class WaterControl : MonoBehaviour
{
    public float tileWidth = 1;

    [HideInInspector]
    public Renderer rend;

    float lastWidth;

    void Awake()
    {
        rend = GetComponent<Renderer>();
    }

    void LateUpdate()
    {
        float width = transform.lossyScale.x;
        if (!rend || width == lastWidth)
        {
            return;
        }
        lastWidth = width;
        rend.material.mainTextureScale = new Vector2(Mathf.Abs(width) / tileWidth, 1);
    }
}
