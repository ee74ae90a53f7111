/*
 * A shop button that buys one kind of skirmish building for gold. On Start it fetches the
 * building's prefab, writes the current balance values into it when a SkirmishModeBalance instance
 * exists, and caches the cost and a label. Each frame it can switch itself off when the owning
 * home base has no room for unit houses. A click with enough gold deducts the cost, instantiates
 * an inactive copy of the prefab and hands it to BuildingPurchaseSelect.StartBuilding for
 * placement. Without enough gold it plays a sound and shows a popup instead.
 */
using UnityEngine;

public class BuildingPurchaseButton : Button
{
	public enum BuildingType
	{
		MinerDepot,
		SoldierHouse,
		ArcherHouse,
		HayPile,
		Spring,
		ArcheryTower
	}

	/// <summary>
	/// Selects which prefab getter and which balance block GetPrefabFromBuildingType uses.
	/// </summary>
	public BuildingType buildingType;
	/// <summary>
	/// When true, Update ties interactability to the home base's space for unit houses.
	/// </summary>
	public bool limitedByHousingLimit;
	private GameObject buildingPrefab;
	private float cost;
	private string description;
	private SkirmishBuilding skirmishBuilding;
	private SkirmishHomeBase skirmishHomeBase;

	/// <summary>
	/// Fetches the prefab for the type and writes the balance cost, health and type-specific values
	/// onto its components, so instances later made from it start with those values. When no
	/// SkirmishModeBalance instance exists, the prefab keeps its own values. A type that matches no
	/// branch returns null.
	/// </summary>
	private static GameObject GetPrefabFromBuildingType(BuildingType buildingType)
	{
		GameObject prefab = null;
		if (buildingType == BuildingType.MinerDepot)
		{
			prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishGoldDepot();
			SkirmishBuilding building = prefab.GetComponent<SkirmishBuilding>();
			HouseHealth houseHealth = prefab.GetComponent<HouseHealth>();
			if (SkirmishModeBalance.instance)
			{
				building.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.cost;
				houseHealth.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.health);
			}
		}
		else
		{
			if (buildingType == BuildingType.SoldierHouse)
			{
				prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishSoldierHouse();
				SkirmishBuilding building = prefab.GetComponent<SkirmishBuilding>();
				HouseHealth houseHealth = prefab.GetComponent<HouseHealth>();
				if (SkirmishModeBalance.instance)
				{
					building.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.soldierHouseVariables.cost;
					houseHealth.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.soldierHouseVariables.health);
				}
			}
			else
			{
				if (buildingType == BuildingType.ArcherHouse)
				{
					prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishArcherHouse();
					SkirmishBuilding building = prefab.GetComponent<SkirmishBuilding>();
					HouseHealth houseHealth = prefab.GetComponent<HouseHealth>();
					if (SkirmishModeBalance.instance)
					{
						building.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.archerHouseVariables.cost;
						houseHealth.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.archerHouseVariables.health);
					}
				}
				else
				{
					if (buildingType == BuildingType.HayPile)
					{
						prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishHayPile();
						SkirmishBuilding building = prefab.GetComponent<SkirmishBuilding>();
						HouseHealth houseHealth = prefab.GetComponent<HouseHealth>();
						if (SkirmishModeBalance.instance)
						{
							building.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.hayPileVariables.cost;
							houseHealth.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.hayPileVariables.health);
						}
					}
					else
					{
						if (buildingType == BuildingType.Spring)
						{
							prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishSpring();
							// The spring's arm size, cooldown and angle live on child components,
							// not on the root. Its SkirmishBuilding is null-checked because it can
							// be missing here.
							SpringCreator springCreator = prefab.GetComponentInChildren<SpringCreator>();
							SkirmishBuilding building = prefab.GetComponent<SkirmishBuilding>();
							if (SkirmishModeBalance.instance)
							{
								springCreator.size = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.springArmSize;
								ManualSpring manualSpring = springCreator.GetComponentInChildren<ManualSpring>();
								if (manualSpring)
								{
									manualSpring.cooldown = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.coolDown;
									manualSpring.pushAngle = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.springAngle;
									// Called after setting cooldown and pushAngle so the spring
									// picks up the new values.
									manualSpring.UpdateSpringValues();
								}
								if (building)
								{
									building.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.cost;
								}
							}
						}
						else
						{
							if (buildingType == BuildingType.ArcheryTower)
							{
								prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishArcheryTower();
								SkirmishBuilding building = prefab.GetComponent<SkirmishBuilding>();
								// The tower's health and attack components are looked up in
								// children, unlike the houses.
								HouseHealth houseHealth = prefab.GetComponentInChildren<HouseHealth>();
								Game.AI.ArcherAttackScript archerAttack = prefab.GetComponentInChildren<Game.AI.ArcherAttackScript>();
								if (SkirmishModeBalance.instance)
								{
									houseHealth.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.health);
									building.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.cost;
									if (archerAttack)
									{
										archerAttack.spread = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.spread;
										archerAttack.numberOfArrows = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.arrowsPerAttack;
										archerAttack.timeBetweenAttacks = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.timeBetweenAttacks;
									}
								}
							}
						}
					}
				}
			}
		}
		return prefab;
	}

	public override void Awake()
	{
		base.Awake();
		// Looked up once in the parent hierarchy. It stays null when the button is not under a
		// home base, and Update then never limits it.
		skirmishHomeBase = GetComponentInParent<SkirmishHomeBase>();
	}

	public override void Start()
	{
		base.Start();
		buildingPrefab = GetPrefabFromBuildingType(buildingType);
		// If the prefab lacks a SkirmishBuilding, one is added so that cost and buildingName can
		// still be read and the purchase path keeps a component to hand on.
		SkirmishBuilding skirmishBuilding = buildingPrefab.GetComponent<SkirmishBuilding>();
		if (!skirmishBuilding)
		{
			skirmishBuilding = buildingPrefab.AddComponent<SkirmishBuilding>();
		}
		// Deactivating the prefab makes every Instantiate copy in Clicked start inactive, so
		// nothing runs until placement activates it.
		skirmishBuilding.gameObject.SetActive(false);
		cost = skirmishBuilding.cost;
		// The cost is cached at Start, so later balance changes don't reach this button. For
		// example, a name of "Hay Pile" and a cost of 50 give "Hay Pile: 50G".
		description = skirmishBuilding.buildingName + ": " + cost + "G";
	}

	public void Update()
	{
		if (skirmishHomeBase && limitedByHousingLimit)
		{
			// Reevaluated every frame, so the button re-enables as soon as housing space frees up.
			SetIntractable(skirmishHomeBase.HasSpaceForUnitHouses());
		}
	}

	public override void Clicked()
	{
		base.Clicked();
		if (PlayerScript.currentGold >= cost)
		{
			// Gold is deducted before placement. BuildingPurchaseSelect.CancelBuild refunds the
			// building's cost if placement is abandoned.
			PlayerScript.currentGold -= cost;
			GameObject building = Object.Instantiate(buildingPrefab);
			SkirmishBuilding skirmishBuilding = building.GetComponent<SkirmishBuilding>();
			BuildingPurchaseSelect.StartBuilding(skirmishBuilding, skirmishHomeBase);
		}
		else
		{
			// The sound is given only the button's x position.
			Game.Audio.OtherSFX.PlayNoMoney(transform.position.x);
			PopupText.AddMovingText("Not enough gold", transform.position + Vector3.up * 2.5f, Vector3.up / 2f, 5f, Color.grey);
		}
	}

	public override string Description()
	{
		// Returns the placeholder "non" until Start has found a prefab.
		return (!buildingPrefab) ? "non" : description;
	}
}
