/*
 * Blends from startColor to endColor along a curve over time since Start. The color goes to a
 * SpriteRenderer on this object or its children, or, if none is found, to a Text on this object.
 * The clock is unscaled time or fixed time depending on unscaledTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteTintOverTime : MonoBehaviour
{
    public AnimationCurve animCurve;

    public Color startColor;
    public Color endColor;

    public float timeScale;
    float startTime;

    SpriteRenderer spriteRend;
    Text text;

    public bool unscaledTime;
    public float time
    {
        get
        {
            return unscaledTime? Time.unscaledTime : Time.fixedTime;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        startTime=time;
        spriteRend=GetComponentInChildren<SpriteRenderer>();
        text=GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // timeScale sets how many seconds map to one curve unit; with a value of 2, the curve
        // reaches 1 after 2 seconds.
        float timeDiff=(time-startTime)/timeScale;

        Color color = Color.Lerp(startColor, endColor, animCurve.Evaluate(timeDiff));

        if(spriteRend!=null)
            spriteRend.color=color;
        else
        if(text!=null)
            text.color=color;
    }
}
