/*
 * Walks a UI image right for walkRightTime while cycling walkingSprites. It then shows
 * startingSprite and lowers the juicer, keeping it at the turtle's x. The juicer passing below
 * yToTrigger enables hideCanvas; going below 0 stops the script after that last move.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurtleAnimation : MonoBehaviour
{

    private Image image;

    public Sprite[] walkingSprites;
    public Sprite startingSprite;
    public RectTransform juicer;

    public FadingCanvas hideCanvas;

    public float yToTrigger;

    private float timeOfStart;

    public float walkRightTime;
    public float walkSpeed;

    public float juicerDropSpeed;
    public float animationSpeed = 2f;
    void Awake()
    {
        image = GetComponent<Image>();
        timeOfStart = Time.time;
    }

    void Update()
    {
        var timePass = Time.time - timeOfStart;

        if (timePass < walkRightTime)
        {
            this.transform.localPosition += new Vector3(walkSpeed * Time.deltaTime, 0);

            // animationSpeed 2 at 1.3 s gives index 2, wrapped by the sprite count.
            image.sprite = walkingSprites[(int)(timePass * animationSpeed) % walkingSprites.Length];
        }
        else
        {
            image.sprite = startingSprite;
            var pos = juicer.localPosition;
            pos.x = this.transform.localPosition.x;
            pos.y -= juicerDropSpeed * Time.deltaTime;

            if (pos.y < 0)
            {
                this.enabled = false;
            }
            else if (pos.y < yToTrigger)
            {
                hideCanvas.enabled = true;
            }

            juicer.localPosition = pos;
        }
    }
}
