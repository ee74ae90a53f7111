/*
 * Pulses the background visualizer's mesh materials, shared sprite material and sprite renderers
 * toward white on a sine wave driven by unscaled time. Base colors are captured once in Start. The
 * component stops itself once the game has run past 8 seconds and the pulse is near its low point.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGPlayerFlasher : MonoBehaviour {

    public Color startSpriteColor;
    public Color startTextureColor;
    public Color startSpriteSingleShadeMaterialColor;

    [HideInInspector]
    BGPlayerVisualizer bgPlayerVisualizer;
    float along;
    public float period = 2f;
	// Use this for initialization
	void Start () {

        bgPlayerVisualizer = GetComponent<BGPlayerVisualizer>();

        startTextureColor = BGPlayerVisualizer.layerColor;
        startSpriteColor = BGPlayerVisualizer.layerColor;
        startSpriteSingleShadeMaterialColor = bgPlayerVisualizer.colorStuff.spriteSingleShadeMaterial.color;
    }

    private void Update()
    {
        along += Time.unscaledDeltaTime;

        // With period 2 the argument is along*π, so one cycle takes 2 seconds and full white falls
        // at along 0.5; a larger period gives a faster pulse.
        float sine = Mathf.Sin(along * Mathf.PI / (2) * period);
        float normalizedSine = GameMath.Map(sine, -1, 1, 0, 1);

        if (PlayerScript.gameTime > 8 && Mathf.Abs(normalizedSine) < .1f)
        {
            // Forcing 0 makes this last frame write the unflashed base colors before the component
            // disables itself.
            normalizedSine = 0;
            enabled = false;
        }

        Color flashColor = Color.Lerp(startSpriteColor, Color.white, normalizedSine);


        for (int j = 0; j < bgPlayerVisualizer.meshMaterials.Count; j++)
            bgPlayerVisualizer.meshMaterials[j].color = Color.Lerp(startTextureColor, Color.white, normalizedSine);
        bgPlayerVisualizer.colorStuff.spriteSingleShadeMaterial.color = Color.Lerp(startSpriteSingleShadeMaterialColor, Color.white, normalizedSine);

        for (int j = 0; j < bgPlayerVisualizer.spriteRends.Length; j++)
        {
            if (bgPlayerVisualizer.spriteRends[j] != null)
                bgPlayerVisualizer.spriteRends[j].color = flashColor;
        }
    }
}
