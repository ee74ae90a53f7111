/*
 * Places three markers along a bar between leftMost and rightMost to show, as fractions of the
 * camera's level bound, three x positions. These are the first escort unit, an enemy position set
 * from outside through SetEnemyDistance, and the escort area.
 */
using UnityEngine;

public class NetworkingPrincessBar : MonoBehaviour
{
    public Transform leftMost;
    public Transform rightMost;
    public SpriteRenderer playerPrincess;
    public SpriteRenderer enemyPrincess;
    public SpriteRenderer party;
    [HideInInspector] public float totalDistance;

    [HideInInspector] public float enemyPrincessPos;

    private void Awake()
    {
    }

    private void Update()
    {
        // Skips frames until at least one escort unit exists.
        if (Game.AI.EscortUnit.instances == null || Game.AI.EscortUnit.instances.Count == 0)  //While loadiong
            return;

        Bound1D levelBound = CameraScript.levelBound;
        float playerNormX = levelBound.NormalizedPos(Game.AI.EscortUnit.instances[0].transform.position.x);
        float enemyNormX = levelBound.NormalizedPos(enemyPrincessPos);

        SetNormalized(playerPrincess, playerNormX);
        SetNormalized(enemyPrincess, enemyNormX);
        SetNormalized(party, levelBound.NormalizedPos(Game.AI.EscortUnit.instances[0].escortArea.transform.position.x));
    }

    void SetNormalized(SpriteRenderer spriteRend, float normPos)
    {
        // Mathf.Lerp clamps, so positions outside the level bound pin the marker to an end of the
        // bar.
        spriteRend.transform.SetLocalX(Mathf.Lerp(leftMost.localPosition.x, rightMost.localPosition.x, normPos));
    }

    public void SetEnemyDistance(float xPos)
    {
        // Stores a world x position, which Update normalizes against the level bound.
        enemyPrincessPos = xPos;
    }
}
