/*
 * Waits timeBeforeDestroy seconds, then lowers the Text alpha by 1/timeToAlpha per second. If
 * destroyOnDone is set, it destroys the whole object once the alpha is near zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAlphaOverTime : MonoBehaviour
{
    public const float timeToAlpha = 2f;

    public Text text;
    float currentAlpha;

    public float timeBeforeDestroy;
    public bool destroyOnDone = true;

	// Use this for initialization
	void Start ()
    {
        text = GetComponent<Text>();
        currentAlpha = text.color.a;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(timeBeforeDestroy < 0)
        {
            // Example: starting from alpha 1, the fade takes 2 seconds.
            currentAlpha -= Time.deltaTime / timeToAlpha;
            currentAlpha = Mathf.Clamp01(currentAlpha);
            text.SetAlpha(currentAlpha);

            if (destroyOnDone && currentAlpha <= .0001f)
                Destroy(gameObject);
        }
        else
            timeBeforeDestroy -= Time.deltaTime;

	}
}
