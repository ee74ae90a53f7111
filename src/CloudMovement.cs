using UnityEngine;

/// <summary>
/// Drifts a cloud along x at speed (plus a random amount up to randomRange either way, picked at
/// Start). Clouds in a row under one parent wrap: one that drifts past the row's end comes back
/// in at the other end.
/// </summary>
public class CloudMovement : MonoBehaviour
{
    public float speed = 0.5f;
    public int randomRange;

    [HideInInspector]
    public float rowMin, rowMax;

    float currentSpeed;

    void Start()
    {
        currentSpeed = speed + Random.Range(-randomRange, randomRange);

        // The row spans every sibling renderer, in the parent's local x.
        rowMin = transform.localPosition.x;
        rowMax = transform.localPosition.x;
        if (transform.parent)
        {
            foreach (Transform sibling in transform.parent)
            {
                var rend = sibling.GetComponent<SpriteRenderer>();
                float halfWidth = rend ? rend.bounds.extents.x : 0;
                rowMin = Mathf.Min(rowMin, sibling.localPosition.x - halfWidth);
                rowMax = Mathf.Max(rowMax, sibling.localPosition.x + halfWidth);
            }
        }
    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        pos.x += currentSpeed * Time.deltaTime;
        float rowWidth = rowMax - rowMin;
        if (rowWidth > 0)
        {
            pos.x = rowMin + Mathf.Repeat(pos.x - rowMin, rowWidth);
        }
        transform.localPosition = pos;
    }
}
