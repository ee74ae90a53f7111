/*
 * Shows health as a row of segment sprites that flash a damage sprite when they change. Intialize
 * runs once, from Start or the first UpdateBars, cloning the healthBar template healthBars times
 * and then destroying it. UpdateBars turns normalized health into a lit-segment count and starts
 * DoBarAnimation on each segment between the old and new counts. The animation sets each segment's
 * final sprite from previousHealth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkingHealthDisplayer : MonoBehaviour {
    [HideInInspector]
    public SpriteRenderer[] bars;
    public int healthBars = 7;
    public float healthBarOffset;
    public GameObject healthBar;

    public Sprite activeSprite;
    public Sprite damageSprite;

    public Sprite damageDisplayerBarSprite;

    [HideInInspector]
    public Material defaultSpriteMaterial;
    public Material damagedSpriteMaterial;

    [HideInInspector]
    public SpriteRenderer displayerSpriteRend;
    private Sprite displayerBarSprite;

    private int currentActiveBars;
    private bool intialised = false;

    /// <summary>
    /// Starts at 0, so the first UpdateBars never waits during its flashes.
    /// </summary>
    public float previousHealth = 0f;
    private void Start() {
        this.Intialize();
    }

    private void Intialize() {
        if (this.intialised) {
            return;
        }
        this.intialised = true;
        this.displayerSpriteRend = this.GetComponent<SpriteRenderer>();
        if (this.displayerSpriteRend != null) {
            this.displayerBarSprite = this.displayerSpriteRend.sprite;
        }
        this.bars = new SpriteRenderer[this.healthBars];
        for (int i = 0; i < healthBars; i++) {
            SpriteRenderer spriteRend = Instantiate(this.healthBar, this.transform, false).GetComponent<SpriteRenderer>();
            this.bars[i] = spriteRend;
            spriteRend.transform.localPosition += i * this.healthBarOffset * Vector3.right;
        }
        this.defaultSpriteMaterial = this.bars[0].material;
        Destroy(this.healthBar);
        // Counts every segment as lit at first.
        this.currentActiveBars = this.healthBars;
    }

    public void UpdateBars(float normalizedHealth) {
        Intialize();
        // Any positive health lights one more than the rounded share, capped at the total: with 7
        // segments, 0.4 gives round(2.8) = 3 plus 1, so 4; 1.0 gives 8, capped to 7; 0 gives 0.
        int activeBars = Mathf.RoundToInt(normalizedHealth * this.healthBars);

        // Only a drop in health makes the flash last 0.1 seconds; otherwise the coroutine ends at
        // once and no flash is seen.
        bool doAnimation = this.previousHealth > normalizedHealth;
        
        this.previousHealth = normalizedHealth;

        
        if (normalizedHealth > 0f) {
            activeBars++;
        }
        if (activeBars > this.healthBars) {
            activeBars = this.healthBars;
        }
        if (this.currentActiveBars < activeBars) {
            // Lights each segment above the current count, so the count ends at activeBars.
            while(this.currentActiveBars < activeBars) {
                this.currentActiveBars++;
                if (this.currentActiveBars != 0) {
                    StartCoroutine(this.DoBarAnimation(this.bars[this.currentActiveBars - 1], (this.currentActiveBars - 1f) / bars.Length, doAnimation));

                    
                }
            }
        }
        else if (this.currentActiveBars > activeBars) {
            while (this.currentActiveBars > activeBars) {
                // The length check keeps the index in range.
                if (this.currentActiveBars != 0 && this.bars.Length > this.currentActiveBars - 1) {
                    StartCoroutine(this.DoBarAnimation(this.bars[this.currentActiveBars - 1], (this.currentActiveBars - 1f) / bars.Length, doAnimation));
                }
                this.currentActiveBars--;
            }
        }
    }

    public IEnumerator DoBarAnimation(SpriteRenderer spriteRend, float normalizedPoint, bool doAnimation = true) {
        spriteRend.sprite = this.damageSprite;
        spriteRend.material = this.damagedSpriteMaterial;
        if (this.displayerSpriteRend != null) {
            this.displayerSpriteRend.sprite = this.damageDisplayerBarSprite;
        }
        if (doAnimation) {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        if (this.displayerSpriteRend != null) {
            this.displayerSpriteRend.sprite = this.displayerBarSprite;
        }
        // Checked after the wait against the latest previousHealth: a segment at index 2 of 7 sits
        // at 2/7, about 0.29, so it is lit at health 0.4 and emptied at 0.2.
        spriteRend.sprite = normalizedPoint < this.previousHealth ? activeSprite : null;
        spriteRend.material = this.defaultSpriteMaterial;
    }
}
