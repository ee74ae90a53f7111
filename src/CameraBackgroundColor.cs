using UnityEngine;

public class CameraBackgroundColor : MonoBehaviour
{
    public AnimationCurve animCurve;

    public Color startColor;
    public Color endColor;

    public float timeScale;
    float startTime;
    // Start is called before the first frame update
    void Start() 
    {
        startTime=Time.fixedTime;
    }

    // Update is called once per frame
    void Update()
    {
        // fixedTime only changes in fixed steps, so the colour moves in those steps; timeScale 0
        // divides by zero.
        float timeDiff=(Time.fixedTime-startTime)/timeScale;

        OrthoSize.instance.thisCamera.backgroundColor=Color.Lerp(startColor, endColor, animCurve.Evaluate(timeDiff));
    }
}
