/*
 * Drives the alpha of the sprite renderers on this object, and optionally its children, from
 * tintCurve over time seconds. Each renderer is hidden while the curve is near zero. Start gathers
 * the renderers and turns the inspector startTime into a start point on the chosen clock. Update
 * samples the curve every frame, and Restart and CineFlash move the start to the current clock.
 */
using UnityEngine;

public class AlphaOverTime : MonoBehaviour {

    [HideInInspector]
    public SpriteRenderer[] spriteRends;
    public float startTime;
    [HideInInspector]
    public Color startColor;
    public float time;

    public bool destroyOnEnd = true;
    public bool unscaledTime = true;

    public bool alphaChildren = true;

	// Use this for initialization
	void Start () {
        if (alphaChildren)
            spriteRends = GetComponentsInChildren<SpriteRenderer>();
        else
            spriteRends = GetComponents<SpriteRenderer>();

        for (int i = 0; i < spriteRends.Length; i++)
            spriteRends[i].SetAlpha(0f);
        // Adding the clock makes startTime act as a delay: 0.5 set at clock 10 becomes 10.5, and
        // at 11.5 with time 2 the curve is sampled at 0.5.
        startTime += currentTime;
	}
	
	// Update is called once per frame
	void Update () {
        float value = currentTime - startTime;
        float normalizedValue = value / time;

        for (int i = 0; i < spriteRends.Length; i++)
        {
            float currentCurveVal = tintCurve.Evaluate(normalizedValue);
            spriteRends[i].SetAlpha(currentCurveVal);
            spriteRends[i].enabled = currentCurveVal > 0.000001f ? true : false;
        }

        if (normalizedValue > 1f && destroyOnEnd)
        {
            // Only this component is destroyed, so the renderers keep the last alpha written.
            Destroy(this);
        }
	}

    public float currentTime
    {
        get
        {
            return unscaledTime ? Time.unscaledTime : Time.time;
        }
    }

    public AnimationCurve tintCurve;

    public void Restart()
    {
        // Uses the same clock as Update, so the curve starts over from now.
        startTime = currentTime;
    }

    public void CineFlash(float TimeFlash)
    {
        // The clock is switched before startTime is read, so the new start is taken on scaled
        // time.
        unscaledTime = false;
        time = TimeFlash;
        startTime = currentTime;
    }
}
