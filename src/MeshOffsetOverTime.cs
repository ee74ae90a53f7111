/*
 * Scrolls the material's texture offset by offsetPerSecond each frame, in scaled or unscaled time.
 */
using UnityEngine;

public partial class MeshOffsetOverTime : MonoBehaviour
{

    private Material mat;

    public bool unsacledTime;

    public bool offsetUsingScale;

    public Vector2 offsetPerSecond, startingOffset;
    Vector2 scale;

	// Use this for initialization
	void Start ()
    {
        mat = GetComponent<Renderer>().material;
        mat.mainTextureOffset = startingOffset;

        scale = Vector2.one;
        // Divides the speed by local scale times texture pixel size: scale 2 and width 256 mean
        // offsetPerSecond.x 512 scrolls one texture width per second.
        if (offsetUsingScale)
        {
            this.scale = transform.localScale;
            scale.Scale(new Vector2(mat.mainTexture.width, mat.mainTexture.height));
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        var offset = offsetPerSecond * (unsacledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        offset.x /= scale.x;
        offset.y /= scale.y;

        mat.mainTextureOffset += offset;
	}
}
