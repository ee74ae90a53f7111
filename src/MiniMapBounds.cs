/*
 * Supplies the minimum and maximum corner vectors for the minimap. x is fixed; y is scaled by the
 * camera aspect relative to 4:3 and shifted by offset, which BottomUI updates from its panel
 * position. cam must be set by Awake before minVec or maxVec is read.
 */
using UnityEngine;

public class MiniMapBounds : MonoBehaviour {
    public const float UiNormalMin = 0.08f;
    public const float baseAspectRatio = 1.3333334f;

    public static MiniMapBounds instance = null;
	public static Camera cam;

    public static float offset;

    public static Vector2 minVec
    {
        get
        {
            Vector2 min = new Vector2(.41895f, 0);
            // At 4:3 aspect with offset 0, this is 20.71/600, about 0.0345.
            min.y = (20.71f + offset)/(baseAspectRatio/cam.aspect*600);
            return min;
        }
    }
    public RectTransform min;

    public static Vector2 maxVec
    {
        get
        {
            Vector2 max = new Vector2(.8687f, 0);
            max.y = (49.74f + offset) / (baseAspectRatio / cam.aspect * 600);
            return max;
        }
    }
    public RectTransform max;

	void Awake()
	{
		if (instance == null)
		{
			Destroy(instance);
		}
		instance = this;
		cam = GetComponentInParent<Camera>();
        MiniMapCamera.SetupMiniMap();
	}
}
