/*
 * Creates a child "sun" object at Start, puts it on the background layer, and gives it the sprite
 * that BackgroundManager returns for sunType. It then adds a Paralax component whose multiplier
 * and centre come from the inspector offsets and the editor camera's x position.
 */
using UnityEngine;

public class AddBGStar : MonoBehaviour {
    public BackgroundManager.LevelSpecificStuff.SunType sunType;
    [Range(-40, 40)]
    public float sunOffset;
    [Range(-40, 40)]
    public float sunYOffset;
    Paralax sun;
    [Range(-0.034f, 0.034f)]
    [Header("This is an offset from the default sun")]
    public float parallaxOffset = 0;

    // Use this for initialization
    void Start () {
        GameObject tempStar = new GameObject("sun");
        tempStar.transform.SetParent(transform);
        tempStar.transform.SetY(sunYOffset);
        tempStar.tag = "IL";
        tempStar.layer = LayerMasks.layerIndexOfBackground;
        SpriteRenderer starRenderer = tempStar.AddComponent<SpriteRenderer>();
        starRenderer.sprite = BackgroundManager.GetSunSprite(sunType);
        sun = tempStar.AddComponent<Paralax>();
        // The offset is added to a base of 0.966, so the slider range of ±0.034 keeps the
        // multiplier between 0.932 and 1.0.
        sun.paralaxMulti = .966f+ parallaxOffset;
        sun.SetCenterPreStart(CameraScript.editorInstance.transform.position.x + sunOffset);
    }	
}
