using UnityEngine;

public partial class CREATEMANYBOXCOLLIDERS : MonoBehaviour
{
    public int x = 10;
    public int y = 10;
    public Vector2 extents;

    /// <summary>
    /// Fills the area around this object with an x by y grid of child box colliders.
    /// </summary>
    public CREATEMANYBOXCOLLIDERS()
    {
        extents = new Vector2(10, 10);
    }

    private void Start()
    {
        Vector2 singleExtend = extents;
        // extents are half sizes, so each cell's half size is extents divided by the count; e.g.
        // 10 over 10 gives cells 2 units wide.
        singleExtend.x /= x;
        singleExtend.y /= y;
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                var tempColider = new GameObject(string.Empty).AddComponent<BoxCollider2D>();   // create empty object with collider
                tempColider.size = singleExtend * 2;
                tempColider.transform.SetParent(transform, false);                              // set parent to the original object
                var calculatedLocalPos = (Vector3)tempColider.size;                             
                // Cell (i, j) sits i cell widths right and j cell heights up from the bottom-left
                // corner of the area, which is centred on the parent origin.
                calculatedLocalPos.Scale(new Vector3(i, j));                                    
                tempColider.transform.localPosition += calculatedLocalPos - (Vector3)extents + (Vector3)singleExtend;
            }
        }
    }

    private void Update()
    {
    }
}
