/*
 * Shows the cow race as a bar. The player's cow icon sits at the first CowControlScript's
 * normalized position, and the enemy's at a position derived from the distance passed to
 * SetEnemyDistance. The fill bar stretches to whichever cow is ahead and is tinted toward that
 * side's colours. Update does nothing while no cow instances exist.
 */
using UnityEngine;

public class NetworkingCowBar : MonoBehaviour {
    public Transform leftMost;
    public Transform rightMost;
    public SpriteRenderer playerCow;
    public SpriteRenderer enemyCow;

    [HideInInspector]
    public float totalDistance;
    [HideInInspector]
    public float enemyPlayerCowDistance;

    public SpriteRenderer fillBar;
    public SpriteRenderer fillTopBar;
    public SpriteRenderer fillBottomBar;

    private Vector3 originalScale;
    private float originalBottomLocalX;

    public Color enemyAheadColor = new Color(0f,0f,0f,1f);
    public Color enemyTopColor = new Color(0f, 0f, 0f, 1f);
    public Color enemyBottomColor = new Color(0f, 0f, 0f, 1f);

    public Color playerAheadColor = new Color(0f,0f,0f,1f);
    public Color playerTopColor = new Color(0f, 0f, 0f, 1f);
    public Color playerBottomColor = new Color(0f, 0f, 0f, 1f);

    void Awake() {
        this.originalScale = this.fillBar.transform.localScale;
        this.originalBottomLocalX = this.fillBar.transform.localPosition.x - this.originalScale.x / 2;
    }

    void Update() {
        if (Game.AI.CowControlScript.instances == null || Game.AI.CowControlScript.instances.Count == 0) {
            return;
        }
        float playerNormPos = Game.AI.CowControlScript.instances[0].NormalizedPos();


        // With a total of 40 and 10 remaining, the enemy sits at 1 - 10/40 = 0.75.
        float enemyNormPos = 1 - (this.enemyPlayerCowDistance / Game.AI.CowControlScript.lastCowTotalDistance);
        if (Game.AI.CowControlScript.instances != null && Game.AI.CowControlScript.instances.Count > 0) {
            this.SetNormalized(this.playerCow, Game.AI.CowControlScript.instances[0].NormalizedPos());
        }
        this.SetNormalized(this.enemyCow, enemyNormPos);

        // Equal positions count as the player ahead, with no tint.
        bool enemyIsAhead = playerNormPos < enemyNormPos;
        float normPosDifference = playerNormPos - enemyNormPos;

        

        if (enemyIsAhead) {
            // A lead of 0.05 gives the full tint and 0.025 gives half; Color.Lerp clamps, so
            // larger leads stay at full tint.
            float normalizedInterp = -normPosDifference / .05f;

            this.fillBar.color = Color.Lerp(Color.white, this.enemyAheadColor, normalizedInterp);
            this.fillTopBar.color = Color.Lerp(Color.white, this.enemyTopColor, normalizedInterp);
            this.fillBottomBar.color = Color.Lerp(Color.white, this.enemyBottomColor, normalizedInterp);
        }
        else {
            float normalizedInterp = normPosDifference / .05f;

            this.fillBar.color = Color.Lerp(Color.white, this.playerAheadColor, normalizedInterp);
            this.fillTopBar.color = Color.Lerp(Color.white, this.playerTopColor, normalizedInterp);
            this.fillBottomBar.color = Color.Lerp(Color.white, this.playerBottomColor, normalizedInterp);
        }

        float radiusNormPos = enemyIsAhead ? enemyNormPos : playerNormPos;
        float cowNormPos = radiusNormPos;
        // The width is the original width times the leader's position, so half width at 0.5.
        float newXScale = this.originalScale.x * cowNormPos;
        this.fillBar.transform.SetXScale(newXScale);
    }

    private void SetNormalized(SpriteRenderer spriteRend, float normPos) {
        // 0 puts the icon at leftMost's local x and 1 at rightMost's.
        spriteRend.transform.SetLocalX(Mathf.Lerp(this.leftMost.localPosition.x, this.rightMost.localPosition.x, normPos));
    }

    public void SetEnemyDistance(float dist) {
        this.enemyPlayerCowDistance = dist;
    }
}
