/*
 * Castle button that, when released with enough gold, spawns a soldier beside the castle, charges
 * SoldierCost and plays a spawn voice. Without enough gold it plays a no-money sound and floats a
 * grey warning. Spawn X positions alternate around the castle in 1.05 steps and restart once they
 * pass 3.5 units, kept per button in spawnOffset. Live buttons are kept in a static list, and a
 * static spawn count is reset on each level start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarrotHigher : Button
{
    public static List<CarrotHigher> instances;
    public static int numberOfCarrots;

    [SerializeField] public float createdY = -3.166f;
    [SerializeField] public float SoldierCost;
    [SerializeField] public GameObject soldier;
    [HideInInspector] public float spawnOffset;
    public const float distanceBetweenFlags = 1.05f;
    public const float maxFlagDist = 3.5f;

    public static void OnNewLevel()
    {
        numberOfCarrots = 0;
    }

    public float GetNextXSpawnPos()
    {
        float toReturn = spawnOffset;
        // Only non-positive values step outward by another 1.05 before the sign flip, so each
        // distance is used once on each side: 0, 1.05, -1.05, 2.1, -2.1, 3.15, -3.15.
        if (spawnOffset <= 0)
            spawnOffset -= distanceBetweenFlags + 0f;
        spawnOffset = -spawnOffset;
        if (Mathf.Abs(spawnOffset) > maxFlagDist)
        {
            Debug.Log(spawnOffset);
            // Past 3.5 units the sequence restarts from the half step 0.525 when the float modulo
            // gives exactly 0, otherwise from 0.
            spawnOffset = (spawnOffset % distanceBetweenFlags == 0f) ? distanceBetweenFlags / 2f - 0f: 0f;
        }

        // The offset is relative to the castle, so adding its X turns it into a world X.
        return toReturn + castleTransform().position.x;
    }

    public virtual Transform castleTransform()
    {
        return transform.parent;
    }

    public override void Awake()
    {
        base.Awake();
        if (instances == null)
            instances = new List<CarrotHigher>();

        instances.Add(this);

        // Every Awake registers its own callback, and since numberOfCarrots is static, they all
        // reset the same counter.
        PlayerScript.AddOnLevelStart(delegate()
        {
            OnNewLevel();
        });

        // Places the parent castle at Z 1.89 and this button 0.01 below it in local Z.
        transform.parent.SetZ(1.89f);
        transform.SetLocalZ(-0.01f);

        // A game time near zero is treated as before any level start, so the count is reset
        // directly.
        if (PlayerScript.gameTime < 0.001f)
            OnNewLevel();
    }

    public override void OnRelease()
    {
        if(PlayerScript.currentGold >= SoldierCost)
        {
            Vector3 pos = castleTransform().position;
            // The soldier keeps the prefab's depth, takes the castle's Y, and uses the alternating
            // X.
            pos.z = soldier.transform.position.z;
            pos.x = GetNextXSpawnPos();
            GameObject instance = Instantiate(soldier, pos, Quaternion.identity) as GameObject;
            Game.AI.UnitMovement movement = instance.GetComponent<Game.AI.UnitMovement>();
            movement.autoGround = false;

            // The soldier becomes a sibling of the castle, under the castle's parent.
            instance.transform.SetParent(transform.parent.parent);
            numberOfCarrots++;
            Debug.Log(numberOfCarrots);
            PlayerScript.currentGold -= SoldierCost;

            // Base release handling runs only on a successful purchase.
            base.OnRelease();

            Game.Audio.UnitVoiceAudio.PlayCarrotSpawn(pos.x);
        }
        else
        {
            Game.Audio.OtherSFX.PlayNoMoney(this.transform.position.x);
            PopupText.AddMovingText("Not enough gold", this.transform.position + Vector3.up * 2.5f, Vector3.up / 2, 5.0f, Color.grey);
        }
    }

    public GameObject Parent()
    {
        return transform.parent.gameObject;
    }

    public void KillBarack()
    {
        Destroy(this.gameObject);
    }

    public void OnDestroy()
    {
        // Drops this button from the static list filled in Awake.
        instances.Remove(this);
    }

    public override string Description()
    {
        return SoldierCost.ToString() + "G";
    }
}
