/*
 * Shifts the material's texture offset against the object's world movement each LateUpdate, scaled
 * per axis by scale.
 */
using UnityEngine;

public partial class MeshPositionOffset : MonoBehaviour
{
    private Material mat;

    private Renderer rend;

    public Vector2 scale;
    private Vector2 previousPos;
    private Vector3 sizeScale;

    public MeshPositionOffset()
    {
        this.scale = new Vector2(1f, 1f);
    }

    void Start()
    {
        rend = GetComponent<Renderer>();
        mat = rend.material;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Movement is divided by the renderer's world size: bounds 10 wide and a move of 2 shift
        // the offset by 0.2 times scale.x.
        sizeScale = rend.bounds.size;
        sizeScale.x = 1 / sizeScale.x;
        sizeScale.y = 1 / sizeScale.y;

        Vector2 currPos = transform.position;

        var movement = currPos - previousPos;

        movement.Scale(scale);
        movement.Scale(sizeScale);

        mat.mainTextureOffset -= movement;

        previousPos = currPos;
    }
}
