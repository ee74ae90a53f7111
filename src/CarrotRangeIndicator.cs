/*
 * Range visual made of two arrows that fades out over two seconds after Activate and follows its
 * flag manager's x; that manager must be set before Update runs.
 */
using UnityEngine;

public class CarrotRangeIndicator : RangeIndicator
{
    public MeshRenderer leftPointingArrow;
    public MeshRenderer rightPointingArrow;
    private Color col;
    public float range;
    private Material leftMat;
    private Material rightMat;
    public void Awake()
    {
        leftMat = leftPointingArrow.material;
        rightMat = rightPointingArrow.material;
        col = leftMat.color;
    }

    public override void SetRange( float range )
    {
        this.range = range;
        // For example range 10 mirrors the left-pointing arrow to x scale -10 at x 5 and puts the
        // right-pointing one at scale 10 at x -5.
        leftPointingArrow.transform.SetXScale( -range );
        leftPointingArrow.transform.SetLocalX( range / 2 );

        rightPointingArrow.transform.SetXScale( range );
        rightPointingArrow.transform.SetLocalX( -range / 2 );
    }
    void Update()
    {
        // Colours are applied before the fade step, so the materials show the alpha from the
        // previous frame.
        leftMat.color = col;
        rightMat.color = col;
        col.a = Mathf.MoveTowards( col.a, 0, Time.deltaTime / 2 );
        transform.SetX( flagManager.transform.position.x );
    }
    public override void Activate()
    {
        col.a = 1;
    }
}
