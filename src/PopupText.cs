using UnityEngine;

/// <summary>
/// A world-space message (e.g. "Not enough gold") that drifts by its velocity, fades out over its
/// duration and then destroys itself. Created through AddMovingText.
/// </summary>
public class PopupText : MonoBehaviour
{
    [HideInInspector]
    public TextMesh textMesh;
    [HideInInspector]
    public Vector3 velocity;
    [HideInInspector]
    public float duration;
    [HideInInspector]
    public float timePassed;
    [HideInInspector]
    public Color color;

    public static void AddMovingText(string text, Vector3 position, Vector3 velocity, float duration, Color color)
    {
        GameObject textObj = new GameObject("PopupText");
        textObj.transform.position = position;

        PopupText popup = textObj.AddComponent<PopupText>();
        popup.textMesh = textObj.AddComponent<TextMesh>();
        popup.textMesh.text = text;
        popup.textMesh.color = color;
        popup.velocity = velocity;
        popup.duration = duration;
        popup.color = color;
    }

    void Update()
    {
        timePassed += Time.deltaTime;
        transform.position += velocity * Time.deltaTime;

        // Fully opaque at the start, invisible at the end.
        Color faded = color;
        faded.a = color.a * (1 - Mathf.Clamp01(timePassed / duration));
        textMesh.color = faded;

        if (timePassed >= duration)
        {
            Destroy(gameObject);
        }
    }
}
