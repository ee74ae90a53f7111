using UnityEngine;

/// <summary>
/// Holds the time of day (hours, 0-24) and turns it into a sky colour for cameras and a tint that
/// SpriteDayColoring and TextureDayColoring put on the world: full day at noon, full night at
/// midnight.
/// </summary>
public class DayNightControl : MonoBehaviour
{
    public static DayNightControl instance;

    /// <summary>
    /// Tint of the world right now; white when there is no day/night cycle.
    /// </summary>
    public static Color currentTint = Color.white;

    public float time = 12;

    public Color daySky = new Color(0.55f, 0.8f, 1f);
    public Color nightSky = new Color(0.05f, 0.07f, 0.2f);
    public Color dayTint = Color.white;
    public Color nightTint = new Color(0.35f, 0.4f, 0.6f);

    /// <summary>
    /// 1 at noon, 0 at midnight, following a cosine in between.
    /// </summary>
    public float daylight
    {
        get { return 0.5f - 0.5f * Mathf.Cos(time / 24f * Mathf.PI * 2); }
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        currentTint = Color.Lerp(nightTint, dayTint, daylight);
        UpdateUsingCameraScript();
    }

    public void UpdateBG(Camera thisCamera)
    {
        thisCamera.backgroundColor = Color.Lerp(nightSky, daySky, daylight);
    }

    /// <summary>
    /// Colours the game camera's background.
    /// </summary>
    public void UpdateUsingCameraScript()
    {
        if (CameraScript.instance && CameraScript.instance.thisCamera)
        {
            UpdateBG(CameraScript.instance.thisCamera);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            currentTint = Color.white;
        }
    }
}
