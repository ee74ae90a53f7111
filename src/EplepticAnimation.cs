using UnityEngine;

/// <summary>
/// Cycles the sprite through the colour list, one colour per rendered frame.
/// </summary>
public class EplepticAnimation : MonoBehaviour
{

    [HideInInspector]
    public SpriteRenderer spriteRend;

    public Color[] colors;

    [HideInInspector]
    public int colIndex;
    // Use this for initialization
    void Awake()
    {
        spriteRend = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        colIndex++;
        // Wraps to the first colour; an empty list throws on the index.
        if (colIndex >= colors.Length)
            colIndex = 0;
        spriteRend.color = colors[colIndex];
    }
}
