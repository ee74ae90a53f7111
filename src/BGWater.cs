/*
 * Drives a background water material and hides the water from minimap snapshots. Awake makes the
 * newest component the static instance that the static snapshot callbacks act on. Start takes the
 * renderer's material as reflectionMat, clones it into camSnapshotMat with an unlit texture
 * shader, and registers the callbacks with MiniMapCamera. Each frame Update feeds reflectionMat
 * the water surface's height within the main camera's view, plus the tint and intensity.
 */
using UnityEngine;
using UnityEngine.Events;

public class BGWater : MonoBehaviour
{
    public static BGWater instance;
    public static Material waterMat;
    static Material reflectionMat;
    static Material camSnapshotMat;
    MeshRenderer meshRend;

    public Color waterTint = new Color(202 / 255f, 248 / 255f, 242 / 255f);
    public float waterTintIntensity = 1;


    public static void OnPreSnapshot()
    {
        if (instance)
        {
            instance.meshRend.enabled = false;
        }
    }

    public static void OnPostSnapshot()
    {
        if (instance)
        {
            instance.meshRend.enabled = true;
        }
    }

    public static void OnPostFirstRender()
    {
        if (instance)
        {
        }
    }

    void Awake()
    {
        instance = this;
        gameObject.layer = LayerMasks.layerIndexOfBackground;
    }

    // Start is called before the first frame update
    void Start()
    {
        ShaderGlobalHelper.Intialize();
        meshRend = GetComponent<MeshRenderer>();
        // Renderer.material gives this renderer its own material instance, so the per-frame values
        // set on reflectionMat reach this water only.
        reflectionMat = meshRend.material;

        camSnapshotMat = new Material(reflectionMat);
        camSnapshotMat.shader = Shader.Find("Unlit/BGWaterShaderTexture");
        MiniMapCamera.AddOnPostSnapshot(OnPostSnapshot);
        MiniMapCamera.AddOnPreSnapshot(OnPreSnapshot);
        MiniMapCamera.AddOnPostFireRender(OnPostFirstRender);
        gameObject.layer = LayerMasks.layerIndexOfBackground;
    }


    void SetForCamera(Camera cam)
    {
        Rect worldCameraRect = cam.WorldRect();
        meshRend.material.SetFloat("surfaceNormPos", GameMath.Map(transform.TransformPoint(new Vector3(0, 0.5f, 0)).y, worldCameraRect.yMin, worldCameraRect.yMax, 1,0));
        meshRend.material.SetColor("_Color", waterTint);
        meshRend.material.SetFloat("_Intensity", waterTintIntensity);
        Debug.Log(GameMath.Map(transform.TransformPoint(new Vector3(0, 0.5f, 0)).y, worldCameraRect.yMin, worldCameraRect.yMax, 1, 0));
    }

    // Update is called once per frame
    void Update()
    {
        // Takes the world height of local point (0, 0.5, 0) and maps it across the camera's world
        // y range, with yMin paired to 1 and yMax to 0, so the value drops as the surface rises on
        // screen.
        Rect worldCameraRect = CameraScript.instance.thisCamera.WorldRect();
        MiniMapCamera.enableSecondRender = true;
        reflectionMat.SetFloat("surfaceNormPos", GameMath.Map(transform.TransformPoint(new Vector3(0, 0.5f, 0)).y, worldCameraRect.yMin, worldCameraRect.yMax, 1, 0));
        reflectionMat.SetColor("_Color", waterTint);
        reflectionMat.SetFloat("_Intensity", waterTintIntensity);
    }
}
