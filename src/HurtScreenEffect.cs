/*
 * Flashes a full-screen Image whenever DoHurt records the current time. Each frame the image's
 * alpha is its starting alpha scaled by alphaCurve, evaluated over the time since that record.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class HurtScreenEffect : MonoBehaviour
{
    public static HurtScreenEffect instance;

    public float length = 2f;
    public AnimationCurve alphaCurve;

    [HideInInspector]
    public Color baseColor;
    [HideInInspector]
    public float timeOfLastHurt;
    [HideInInspector]
    public Image image;

    public static void DoHurt()
    {
        if (instance)
        {
            instance.timeOfLastHurt = Time.time;
        }
    }

    void Awake()
    {
        instance = this;
        image = GetComponent<Image>();
        baseColor = image.color;
        // This starts far in the past, so at startup the curve is read well beyond its end.
        timeOfLastHurt = -5000;
    }

    void Update()
    {
        // With length 2, one second after a hurt perc is 0.5. Lerp then clamps the curve value to
        // 0..1.
        float perc = (Time.time - timeOfLastHurt) / length;

        Color newColor = baseColor;

        newColor.a = Mathf.Lerp(0, baseColor.a, alphaCurve.Evaluate(perc));

        image.color = newColor;
    }
}
