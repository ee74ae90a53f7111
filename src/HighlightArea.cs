/*
 * Shows a marker at an x position that then fades out. On first use, HighlightPoint creates the
 * marker from a Resources prefab. It then moves the marker to the given x at a fixed z and sets
 * its alpha to 1. FixedUpdate lowers the alpha by alphaDecreasePerSecond per second until it
 * reaches 0.
 */
using UnityEngine;


[RequireComponent (typeof(SpriteRenderer))]
public class HighlightArea : MonoBehaviour 
{
    public const string ObjectPath = "Prefabs/GUI/PositionHighlight";
    public static HighlightArea instance;
    public const float zPos = 0.040999997f;
    [HideInInspector]
    public static SpriteRenderer spriteRend;
    [SerializeField]
    public float alphaDecreasePerSecond = 1;

    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        Color col = spriteRend.color;
        col.a = Mathf.MoveTowards(col.a, 0, alphaDecreasePerSecond * Time.deltaTime);
        spriteRend.color = col;
    }

    public static void HighlightPoint(float xPos)
    {
        if (instance == null)
        {
            GameObject newHighlight = Instantiate(Resources.Load<GameObject>(ObjectPath));
            instance = newHighlight.GetComponent<HighlightArea>();
        }
        Vector3 pos = instance.transform.position;
        pos.x = xPos;
        
        pos.z = zPos;
        instance.transform.position = pos;

        Color col = spriteRend.color;
        col.a = 1;
        spriteRend.color = col;

    }
}
