/*
 * Scales a child ResizableMesh horizontally to show a value from 0 to 1, keeping its left edge
 * where it started.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkingNomNomHealthBar : MonoBehaviour
{
    ResizableMesh nomNomHealthBar;
    Vector3 originalScale;
    float originalBottomLocalX;

    SpriteRenderer spriteRend;

    void Start()
    {
        nomNomHealthBar = GetComponentInChildren<ResizableMesh>();
        spriteRend = GetComponent<SpriteRenderer>();
        originalScale = nomNomHealthBar.transform.localScale;
        // Takes the left edge as the centre minus half the x scale, treating the mesh's width as
        // its x scale.
        originalBottomLocalX = nomNomHealthBar.transform.localPosition.x - originalScale.x / 2;
    }

    public void UpdateHealthBarSize(float normSize)
    {
        normSize = Mathf.Clamp01(normSize);

        float currentScale = originalScale.x * normSize;

        //This allows it to only expand from the left
        nomNomHealthBar.transform.SetXScale(currentScale);
        // Recentres after scaling. For example, scale 4 at x 0 has its left edge at -2; at norm .5
        // the scale is 2 and the centre -1, so the edge stays at -2.
        nomNomHealthBar.transform.SetLocalX(originalBottomLocalX + currentScale / 2f);
    }
}
