/*
 * Button that buys an escort unit. With enough gold it instantiates the soldier prefab at a random
 * X within one unit of the castle, keeps the prefab's Y and Z, counts the unit and charges
 * SoldierCost. Otherwise it floats a grey warning 1.5 units above itself. The static count is
 * reset on every level start through a callback registered in Awake.
 */
using UnityEngine;
using Game.AI;
using Game.AI.Upgrades;

public class EscortPersonHigher : Button {

    public static int numberOfEscortPeople;

    [SerializeField] public float createdY = -3.166f;
    [SerializeField] public float SoldierCost;
    [SerializeField] public GameObject soldier;

    public static void OnNewLevel()
    {
        numberOfEscortPeople = 0;
    }

    public virtual Transform castleTransform()
    {
        return transform.parent;
    }

    public override void Awake()
    {
        base.Awake();
        PlayerScript.AddOnLevelStart(OnNewLevel);
    }

    public override void OnRelease()
    {
        if (PlayerScript.currentGold >= SoldierCost)
        {
            Vector3 pos = soldier.transform.position;

            // Random.Range with float bounds picks any X from the castle's X minus 1 to plus 1.
            pos.x = castleTransform().position.x +  Random.Range(-1f,1f);

            GameObject instance = Instantiate(soldier, pos, Quaternion.identity) as GameObject;

            // The counter is static, so it totals purchases from all escort buttons until the next
            // level start.
            numberOfEscortPeople++;

            PlayerScript.currentGold -= SoldierCost;

            // Base release handling runs only after a successful purchase.
            base.OnRelease();
        }
        else
        {
            PopupText.AddMovingText("Not enough gold", this.transform.position + Vector3.up * 1.5f,
                Vector3.up / 2, 5.0f, Color.grey );
        }
    }

    public override string Description()
    {
        return SoldierCost.ToString() + "G";
    }
}
