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

	public BuildingType buildingType;
	public bool limitedByHousingLimit;
	private GameObject buildingPrefab;
	private float cost;
	private string description;
	private SkirmishBuilding skirmishBuilding;
	private SkirmishHomeBase skirmishHomeBase;

	/// <summary>
	/// Writes balance values onto the prefab asset itself, so every later Instantiate copies them.
	/// When no SkirmishModeBalance instance exists, the prefab keeps its own serialized cost and
	/// health.
	/// </summary>
	private static GameObject GetPrefabFromBuildingType(BuildingType buildingType)
	{
		// Stays null for any enum value not handled below, and Start then fails on
		// buildingPrefab.GetComponent.
		GameObject gameObject = null;
		bool flag = buildingType == BuildingType.MinerDepot;
		if (flag)
		{
			gameObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishGoldDepot();
			SkirmishBuilding component = gameObject.GetComponent<SkirmishBuilding>();
			HouseHealth component2 = gameObject.GetComponent<HouseHealth>();
			bool flag2 = SkirmishModeBalance.instance;
			if (flag2)
			{
				component.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.cost;
				component2.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.goldDepotVariables.health);
			}
		}
		else
		{
			bool flag3 = buildingType == BuildingType.SoldierHouse;
			if (flag3)
			{
				gameObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishSoldierHouse();
				SkirmishBuilding component3 = gameObject.GetComponent<SkirmishBuilding>();
				HouseHealth component4 = gameObject.GetComponent<HouseHealth>();
				bool flag4 = SkirmishModeBalance.instance;
				if (flag4)
				{
					component3.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.soldierHouseVariables.cost;
					component4.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.soldierHouseVariables.health);
				}
			}
			else
			{
				bool flag5 = buildingType == BuildingType.ArcherHouse;
				if (flag5)
				{
					gameObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishArcherHouse();
					SkirmishBuilding component5 = gameObject.GetComponent<SkirmishBuilding>();
					HouseHealth component6 = gameObject.GetComponent<HouseHealth>();
					bool flag6 = SkirmishModeBalance.instance;
					if (flag6)
					{
						component5.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.archerHouseVariables.cost;
						component6.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.archerHouseVariables.health);
					}
				}
				else
				{
					bool flag7 = buildingType == BuildingType.HayPile;
					if (flag7)
					{
						gameObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishHayPile();
						SkirmishBuilding component7 = gameObject.GetComponent<SkirmishBuilding>();
						HouseHealth component8 = gameObject.GetComponent<HouseHealth>();
						bool flag8 = SkirmishModeBalance.instance;
						if (flag8)
						{
							component7.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.hayPileVariables.cost;
							component8.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.hayPileVariables.health);
						}
					}
					else
					{
						bool flag9 = buildingType == BuildingType.Spring;
						if (flag9)
						{
							gameObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishSpring();
							// The spring prefab carries no HouseHealth, so only arm size,
							// cooldown, angle and cost are balanced.
							SpringCreator componentInChildren = gameObject.GetComponentInChildren<SpringCreator>();
							SkirmishBuilding component9 = gameObject.GetComponent<SkirmishBuilding>();
							bool flag10 = SkirmishModeBalance.instance;
							if (flag10)
							{
								// Arm size goes on the SpringCreator before the ManualSpring
								// lookup, and UpdateSpringValues runs only after cooldown and
								// angle are set.
								componentInChildren.size = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.springArmSize;
								ManualSpring componentInChildren2 = componentInChildren.GetComponentInChildren<ManualSpring>();
								bool flag11 = componentInChildren2;
								if (flag11)
								{
									componentInChildren2.cooldown = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.coolDown;
									componentInChildren2.pushAngle = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.springAngle;
									componentInChildren2.UpdateSpringValues();
								}
								bool flag12 = component9;
								if (flag12)
								{
									component9.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.springVariables.cost;
								}
							}
						}
						else
						{
							bool flag13 = buildingType == BuildingType.ArcheryTower;
							if (flag13)
							{
								gameObject = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishArcheryTower();
								SkirmishBuilding component10 = gameObject.GetComponent<SkirmishBuilding>();
								// The tower keeps its health and attack script on child objects,
								// hence the InChildren lookups.
								HouseHealth componentInChildren3 = gameObject.GetComponentInChildren<HouseHealth>();
								Game.AI.ArcherAttackScript componentInChildren4 = gameObject.GetComponentInChildren<Game.AI.ArcherAttackScript>();
								bool flag14 = SkirmishModeBalance.instance;
								if (flag14)
								{
									componentInChildren3.SetHP(SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.health);
									component10.cost = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.cost;
									bool flag15 = componentInChildren4;
									if (flag15)
									{
										componentInChildren4.spread = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.spread;
										componentInChildren4.numberOfArrows = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.arrowsPerAttack;
										componentInChildren4.timeBetweenAttacks = SkirmishModeBalance.instance.balanceData.buildingBalance.archeryTowerVariables.timeBetweenAttacks;
									}
								}
							}
						}
					}
				}
			}
		}
		return gameObject;
	}

	public override void Awake()
	{
		base.Awake();
		skirmishHomeBase = GetComponentInParent<SkirmishHomeBase>();
	}

	public override void Start()
	{
		base.Start();
		// Balance is applied here once per button, so the cost read below already reflects
		// SkirmishModeBalance.
		buildingPrefab = GetPrefabFromBuildingType(buildingType);
		SkirmishBuilding skirmishBuilding = buildingPrefab.GetComponent<SkirmishBuilding>();
		bool flag = !skirmishBuilding;
		if (flag)
		{
			skirmishBuilding = buildingPrefab.AddComponent<SkirmishBuilding>();
		}
		// This deactivates the prefab asset, so every instance starts inactive until placement
		// turns it on.
		skirmishBuilding.gameObject.SetActive(false);
		cost = skirmishBuilding.cost;
		// Cached once; for a cost of 50 and a name of Tower this reads "Tower: 50G".
		description = skirmishBuilding.buildingName + ": " + cost + "G";
	}

	public void Update()
	{
		bool flag = skirmishHomeBase && limitedByHousingLimit;
		if (flag)
		{
			// Interactability follows the home base housing check every frame, overriding any
			// state set elsewhere.
			SetIntractable(skirmishHomeBase.HasSpaceForUnitHouses());
		}
	}

	public override void Clicked()
	{
		base.Clicked();
		bool flag = PlayerScript.currentGold >= cost;
		if (flag)
		{
			// Gold is taken at purchase, before placement; CancelBuild returns it.
			PlayerScript.currentGold -= cost;
			GameObject gameObject = Object.Instantiate(buildingPrefab);
			SkirmishBuilding skirmishBuilding = gameObject.GetComponent<SkirmishBuilding>();
			BuildingPurchaseSelect.StartBuilding(skirmishBuilding, skirmishHomeBase);
		}
		else
		{
			Game.Audio.OtherSFX.PlayNoMoney(transform.position.x);
			PopupText.AddMovingText("Not enough gold", transform.position + Vector3.up * 2.5f, Vector3.up / 2f, 5f, Color.grey);
		}
	}

	public override string Description()
	{
		// Falls back to "non" before Start has set the prefab.
		return (!buildingPrefab) ? "non" : description;
	}
}
