/*
 * Editor-only tool: ticking tileUp snaps each direct child's local x and y to the centre of its
 * tileSize cell. For example, with tileSize 1, x 2.7 becomes 2.5.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileManager : MonoBehaviour
{
    public float tileSize;
    public bool tileUp;

    void Update()
    {
        if (Application.isPlaying == true)
            return;
        if (tileUp)
        {
            tileUp = false;
            foreach (Transform child in transform)
            {
                Vector3 position = child.localPosition;
                position.x = position.x - position.x % tileSize;
                position.y = position.y - position.y % tileSize;
                position.x += tileSize / 2;
                position.y += tileSize / 2;

                child.localPosition = position;
            }
        }

    }
}
