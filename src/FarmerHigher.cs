/*
 * Button on a farm house, its parent, that creates a farmer from the Resources prefab. The farmer
 * is created for free in Start when alreadyBought is set, or on release when the player can pay
 * farmerCost. Each farmer is placed on the ground near the house, linked to house and farm, and
 * the button is set non-interactable, with MakeIntractable registered on that farmer's death. The
 * first paid farmer after a reset also drops a bunny repeller at the farm centre on Easy or
 * Medium, and onfarmerBought passes purchased farmers to listeners.
 */
using Game.AI;
using Game.Audio;
using UnityEngine;
using UnityEngine.Events;

public class FarmerHigher : Button
{
    public static bool firstFarmerBought;
    public static int numberOfFarmers;
    [SerializeField] public float farmerCost = 5;
    [SerializeField] public float createdY = -3.639f;
    [SerializeField] public Farm farm;
    [SerializeField] public bool alreadyBought = false;
    [SerializeField] public bool goldNotForPlayer = false;
    [HideInInspector] public FarmerEvent onfarmerBought;

    [HideInInspector] Transform farmHouse;

    public static void OnNewLevel()
    {
        numberOfFarmers = 0;
    }

    public override void Awake()
    {
        base.Awake();
        AudioManager.Intialize();
        onfarmerBought = new FarmerEvent();
    }

    public override void Start()
    {
        base.Start();
        // The flag is static, so any FarmerHigher reaching Start resets it for all of them.
        firstFarmerBought = false;
        farmHouse = transform.parent;
        // Checks that the component still exists and is enabled before creating the free farmer.
        if (alreadyBought && this && enabled)
        {
            CreateFarmer();
        }
        transform.SetLocalZ(-0.001f);
    }

    public override void OnRelease()
    {
        if (PlayerScript.currentGold >= farmerCost)
        {
            FarmerAI farmerAI = CreateFarmer();
            // Listeners receive the farmer before the gold is taken.
            onfarmerBought.Invoke(farmerAI.gameObject);

            PlayerScript.currentGold -= farmerCost;
            if (!firstFarmerBought)
            {
                // Easy passes 25 and Medium passes 10 as the repeller's second argument. Any other
                // difficulty gets no repeller, but the flag is still set.
                if (Game.Difficulty.GameDifficulty.gameDifficulty == Game.Difficulty.DifficultyLevel.Easy)
                {
                    BunnyRepeler.CreateBunnyRepeler(farm.centerXPosition, 25);
                }
                else if (Game.Difficulty.GameDifficulty.gameDifficulty == Game.Difficulty.DifficultyLevel.Medium)
                {
                    BunnyRepeler.CreateBunnyRepeler(farm.centerXPosition, 10);
                }
                firstFarmerBought = true;
            }

            UnitVoiceAudio.PlayFarmerSpawn(farmerAI.transform.position.x);
        }
        else
        {
            PopupText.AddMovingText("Not enough gold", this.transform.position + Vector3.up * 1.5f, Vector3.up / 2, 5.0f, Color.grey);
        }
    }

    public FarmerAI CreateFarmer()
    {
        // Loads the prefab asset, then the same variable is reused for the spawned copy. The
        // asset's own position supplies the Z.
        GameObject instance = Resources.Load<GameObject>("Structures/Farm/Farmer");
        Vector3 pos = instance.transform.position;
        pos.x = farmHouse.transform.position.x + Random.Range(-1f, 1f);
        // Y is the shared ground height, and X is random within one unit of the house.
        pos.y = GroundSpriteCreator.groundYPosition;
        instance = GameObject.Instantiate(instance, pos, Quaternion.identity) as GameObject;

        FarmerAI ai = instance.GetComponent<FarmerAI>();
        ai.transform.SetParent(transform.parent);
        ai.house = farmHouse;
        ai.farm = farm;
        // The button is locked on every creation, including the free one from Start, and the
        // farmer's onDeath calls MakeIntractable.
        SetIntractable(false);
        ai.GetComponent<UnitHealth>().onDeath.AddListener(MakeIntractable);
        ai.notForPlayer = goldNotForPlayer;
        numberOfFarmers++;

        // Another level-start reset is added each time a farmer is created.
        PlayerScript.AddOnLevelStart(OnNewLevel);
        return ai;
    }

    public override string Description()
    {
        return farmerCost.ToString() + "G";
    }
    public class FarmerEvent : UnityEvent<GameObject> { }



}
