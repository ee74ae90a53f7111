using UnityEngine;

/// <summary>
/// Sways the object back and forth from its starting local position by up to moveBy, one full
/// swing every length seconds.
/// </summary>
public class MoveAnimation : MonoBehaviour
{
    public Vector3 moveBy = new Vector3(0, 0.25f, 0);
    public float length = 2;

    Vector3 startLocalPos;
    float timePassed;

    void Awake()
    {
        startLocalPos = transform.localPosition;
    }

    void Update()
    {
        timePassed += Time.deltaTime;
        // Keeps z, which the owner may set (EscortArea moves it to its own depth).
        Vector3 pos = startLocalPos + moveBy * Mathf.Sin(timePassed / length * Mathf.PI * 2);
        pos.z = transform.localPosition.z;
        transform.localPosition = pos;
    }
}
