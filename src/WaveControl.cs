/*
 * Feeds a water shader. UpdateWaterValues turns world-unit settings into values relative to the
 * object's scale, and CauseWave records ripples in a ring of max_points slots uploaded as
 * _wave_points. Each slot holds the hit's normalized x across the local bounds,
 * Time.timeSinceLevelLoad and a power multiplier. Values are pushed in Start, after
 * BGPlayerVisualizer's post-create effect, and on every Update.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaveControl : MonoBehaviour
{
    public int next_index = 0;//the place to put the new point, if all used up rest.                           

    Vector4[] points;

    [HideInInspector]
    public Material mat;
    BoxCollider2D boxColl;

    Bound1D localRange;
    [HideInInspector]
    public MeshRenderer meshRend;

    public bool autoUpdateValues = false;//probly still use inspector values but better than not usings something

    public float wave_amplitude = 3;
    public float _max_wave_amp = 1;
    public float _wave_width = 4;
    public float _base_wave_amp = 3;
    public float surface_height = -5f;
    public int max_points = 10;
    public float distanceToDarkness = 6f;
    public float _texture_depth = 5f;

    int updateWaterAfterFrame = 5;//sometimes things gets called in start, other times in update

    void Start()
    {
        meshRend = GetComponent<MeshRenderer>();
        mat = meshRend.material;
        boxColl = GetComponent<BoxCollider2D>();
        // Sized once from max_points, and CauseWave wraps next_index at max_points, so CauseWave
        // has to run after Start.
        points = new Vector4[max_points];

        for (int x = 0; x < points.Length; x++)
        {
            points[x] = new Vector4(0, -5000);
        }
        mat.SetVectorArray("_wave_points", points);
        UpdateWaterValues();

        BGPlayerVisualizer.AddOnPostCreateEffect(OnPostBGPlayer);

        updateWaterAfterFrame = Time.frameCount+10;

        if (MultiplayerManager.isActive)
        {
            autoUpdateValues = true;
        }
    }
    public void OnPostBGPlayer()
    {
        UpdateWaterValues();
    }

    public void UpdateWaterValues()
    {
        // Prefers the collider's local range and falls back to the renderer's for the x
        // normalization in CauseWave.
        if (boxColl)
        {
            localRange = boxColl.GetLocalBound1D();
        }
        else
        {
            localRange = meshRend.LocalBound1D();
        }        
        mat = meshRend.material;

        Vector2 scale = transform.localScale;

        mat.SetFloat("_pond_width", scale.x);
        mat.SetFloat("_wave_width", _wave_width / scale.x);
        mat.SetFloat("_wave_amp", wave_amplitude / scale.y);
        mat.SetFloat("_max_wave_amp", _max_wave_amp / scale.y);
        mat.SetFloat("_texture_depth", _texture_depth / scale.y);
        mat.SetFloat("_base_wave_amp", _base_wave_amp / scale.y);
        // Surface as a fraction of height: scale.y 10 and surface_height -5 give (10 - 5) / 10 =
        // 0.5.
        mat.SetFloat("_surface_level", ((scale.y + surface_height) / (scale.y)));
        // Likewise, distanceToDarkness 6 on scale.y 10 gives 1 - 0.6 = 0.4.
        mat.SetFloat("_depth_for_drakness", 1f- (distanceToDarkness / scale.y));
        // One sixteenth of a unit, expressed as a fraction of the width and of the height.
        mat.SetFloat("_norm_pixel_width", 0.0625f / scale.x);
        mat.SetFloat("_norm_pixel_height", 0.0625f / scale.y);
    }

    void Update()
    {
        //allow this to continue
        updateWaterAfterFrame = int.MaxValue;        
        UpdateWaterValues();
    }

    public void CauseWave(Vector2 wavePoint, float powerMulti = 1f)
    {
        //convert the input to the the proper space
        Vector2 localWavePoint = transform.InverseTransformPoint((Vector3) wavePoint);

        float w = localRange.NormalizedPos(localWavePoint.x);

        // Overwrites the oldest slot once all have been used.
        points[next_index] = new Vector4(w, Time.timeSinceLevelLoad, powerMulti);
        mat.SetVectorArray("_wave_points", points);
        next_index++;
        if (next_index >= max_points)
            next_index = 0;//cycle round the points
    }

}
