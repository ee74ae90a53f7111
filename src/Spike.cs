/*
 * A spike that kills each rabbit entering its trigger, losing one health per kill and destroying
 * itself at zero, with its color showing remaining health.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{


    [Range(1, 20)]
    public int startHealth = 1;
    [Header("Colors at specific health")]
    public Color[] atHealthColors = new Color[] { Color.red, Color.blue, Color.green, Color.yellow, Color.magenta, Color.black, Color.cyan, Color.grey };
    public bool indestructible;

    SpriteRenderer spriteRend;
    int currentHealth;

    private void Start()
    {
        spriteRend = GetComponent<SpriteRenderer>();

        if (indestructible == true)
        {
            // Allows 999999 kills; the color clamps to the last entry.
            startHealth = 999999;
        }
        currentHealth = startHealth;
        UpdateColor();
    }

    void UpdateColor()
    {
        // Health 1 maps to the first color and anything past the array end to the last, e.g.
        // health 3 shows green and 999999 grey with the default list.
        int colIndex = (currentHealth - 1);

        if (colIndex >= atHealthColors.Length)
        {
            colIndex = atHealthColors.Length - 1;
        }
        else if (colIndex < 0)
        {
            colIndex = 0;
        }

        spriteRend.color = atHealthColors[colIndex];
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Rabbit"))
        {
            if (currentHealth > 0)
            {
                Game.AI.Health rab = coll.GetComponent<Game.AI.Health>();

                rab.Kill();

                --currentHealth;


                UpdateColor();
                if (currentHealth <= 0)
                    Destroy(gameObject);
            }
            else
            {
                // Once health is already zero, contact destroys the spike without killing the
                // rabbit.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Editor preview: before Start has cached the renderer it colors by startHealth with the same
    /// clamping.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (spriteRend)
        {
            UpdateColor();
        }
        else
        {
            int colIndex = (startHealth - 1);

            if (colIndex >= atHealthColors.Length)
            {
                colIndex = atHealthColors.Length - 1;
            }
            else if (colIndex < 0)
            {
                colIndex = 0;
            }

            GetComponent<SpriteRenderer>().color = atHealthColors[colIndex];
        }
    }
}
