/*
 * Shows a render texture through a sprite material on a dome display. The object hides itself on
 * load, and once started it registers with the dome camera setup and sizes its pixels from the
 * sprite bounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchDomeDisplay : MonoBehaviour
{
    public static int hegiht;
    public static int width;
    public static SwitchDomeDisplay instance;
    private float scale;
    
    [HideInInspector]
    public Material mat;
    [HideInInspector]
    public SpriteRenderer spriteRend;
    public void SetRendTex(RenderTexture rendTex)
    {
        mat.SetTexture("_MainTex2", rendTex);
    }

    void Awake()
    {
        // Start only runs after something reactivates this object.
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        SwitchDomeCamera.SetupDomeCamera(this);
        Bounds b = spriteRend.bounds;
        // Extents are half-sizes, so an extents.x of 2 gives 0.03125.
        mat.SetFloat("_norm_pixel_width", 0.0625f / b.extents.x);
        mat.SetFloat("_norm_pixel_height", 0.0625f / b.extents.y);
    }

    public void OnSwitch()
    {
        mat.SetColor("_Color", MultiLevelController.currentBGColor);
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
