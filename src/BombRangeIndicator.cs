using UnityEngine;
/// <summary>
/// The pulsing circle highlight for the biombthrower
/// </summary>
public class BombRangeIndicator : RangeIndicator
{
    /// <summary>
    /// This curve is the one that determines how big the circle should be in order to pulse.
    /// </summary>
    public AnimationCurve growCurve;
    private Material mat;
    private Color col;

    /// <summary>
    /// The default radius of the circle at the flats scale.
    /// </summary>
    public float baseSize = 5;
    public float fadeTime = 0.5f;

    private float alpha;

    /// <summary>
    /// The material and its starting colour are cached so the alpha can be scaled from the
    /// original.
    /// </summary>
    void Start( ) { mat = GetComponent<MeshRenderer>( ).material; col = mat.color; }
    // Update is called once per frame
    void Update( )
    {
        // Alpha goes from 1 to 0 over fadeTime seconds after Activate, and then the object
        // disables itself.
        alpha -= Time.deltaTime / fadeTime;

        // The pulse follows global time through the curve, so every indicator pulses in step.
        transform.localScale = Vector3.one * ( growCurve.Evaluate( Time.time ) * baseSize );
        Color col1 = col;
        col1.a = col.a * alpha;
        mat.color = col1;
        if ( alpha < 0 )
            gameObject.SetActive( false );
    }

    public override void SetRange( float range ) { baseSize = range; }
    public override void Activate() { gameObject.SetActive( true ); alpha = 1; }
}
