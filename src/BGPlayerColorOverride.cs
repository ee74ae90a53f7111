using UnityEngine;

/// <summary>
/// Sets the static background colors from inspector values when the game starts.
/// </summary>
public class BGPlayerColorOverride : MonoBehaviour
{
    //can be used to override the color of bgVisualtizers before the very start of a game
    //creates color of bunnies
    //the color of the background layers.
    public Color bgLayerColor = new Color(0.4627451f,
        0.5921569f,
        0.68235296f, 1f);

    public Color bgBunniesColor = new Color(66f / 255,
        123f / 255,
        135f / 255, 1f);

	void Start ()
    {
        // These are static, so the last override to run wins for every visualizer.
        BGPlayerVisualizer.bunnyColor = bgBunniesColor;
        BGPlayerVisualizer.layerColor = bgLayerColor;
    }
}
