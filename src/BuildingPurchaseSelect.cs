/*
 * Handles placing a bought building: a ghost sprite follows the mouse along x and is tinted by
 * whether a home base allows building there. StartBuilding stores the inactive building on the
 * component of the ghost object returned by GetSkirmishBuildingHue, and Start then copies that
 * building's sprite and scale. A left click on a valid spot activates the building, registers it
 * with the home base and builds it. An invalid click or a right click destroys both objects and
 * refunds the cost.
 */
using UnityEngine;

public class BuildingPurchaseSelect : Button
{
	/// <summary>
	/// Holds the home base found by the latest placement check, or null when the spot is invalid.
	/// </summary>
	public static SkirmishHomeBase currentlyBuildingHomeBase;

	[HideInInspector]
	public SpriteRenderer spriteRend;

	[HideInInspector]
	public SkirmishBuilding skirmishBuilding;

	public Material allowedToBuildMat;
	public Material notAllowedToBuildMat;
	/// <summary>
	/// Lets the ghost stay at its last valid spot while the mouse drifts a little past it.
	/// </summary>
	private bool previousAllowedToBuildInSpot;

	public static void StartBuilding(SkirmishBuilding building, SkirmishHomeBase skirmishBase)
	{
		currentlyBuildingHomeBase = skirmishBase;
		// Start copies the sprite from skirmishBuilding, so StartBuilding must assign it before
		// Start runs.
		GameObject skirmishBuildingHue = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSkirmishBuildingHue();
		BuildingPurchaseSelect buildingHue = skirmishBuildingHue.GetComponent<BuildingPurchaseSelect>();
		building.gameObject.SetActive(false);
		buildingHue.skirmishBuilding = building;
	}

	public override void Start()
	{
		base.Start();
		spriteRend = GetComponent<SpriteRenderer>();
		spriteRend.sprite = skirmishBuilding.spriteRend.sprite;
		transform.localScale = skirmishBuilding.spriteRend.transform.lossyScale;
	}

	private void Update()
	{
		float x = UnitControl.mousePos.x;
		// Checks a span of the building's width placed at the mouse x against every home base.
		currentlyBuildingHomeBase = SkirmishHomeBase.GlobalAllowedToBuild(Bound1D.PosWidth(x, skirmishBuilding.width));
		if (currentlyBuildingHomeBase)
		{
			transform.SetX(x);
			spriteRend.material = ((!currentlyBuildingHomeBase) ? notAllowedToBuildMat : allowedToBuildMat);
			previousAllowedToBuildInSpot = true;
		}
		else
		{
			// Once invalid, the ghost only moves if it was not valid before or the mouse is over 5
			// units away. For example, with the ghost valid at x=10, a mouse at 13 leaves it
			// there, while 16 moves it and clears the flag.
			if (!previousAllowedToBuildInSpot || Mathf.Abs(x - transform.position.x) > 5f)
			{
				transform.SetX(x);
				spriteRend.material = notAllowedToBuildMat;
				// A null home base converts to false here, so the ghost follows the mouse freely
				// after that.
				previousAllowedToBuildInSpot = currentlyBuildingHomeBase;
			}
		}
		if (Input.GetKeyDown(KeyCode.Mouse1))
		{
			CancelBuild();
		}
	}

	public override void Clicked()
	{
		base.Clicked();
		// Rechecks at the ghost's position, not the mouse's, since the ghost may have stayed at a
		// valid spot.
		currentlyBuildingHomeBase = SkirmishHomeBase.GlobalAllowedToBuild(Bound1D.PosWidth(transform.position.x, skirmishBuilding.width));
		if (currentlyBuildingHomeBase != null)
		{
			skirmishBuilding.gameObject.transform.SetXY(transform.position);
			skirmishBuilding.gameObject.SetActive(true);
			currentlyBuildingHomeBase.AddSkirmishBuilding(skirmishBuilding);
			skirmishBuilding.Build(currentlyBuildingHomeBase);
			Object.Destroy(gameObject);
		}
		else
		{
			CancelBuild();
		}
	}

	public void CancelBuild()
	{
		if (skirmishBuilding != null)
		{
			Object.Destroy(gameObject);
			Object.Destroy(skirmishBuilding.gameObject);
			// Refunds the cost that BuildingPurchaseButton.Clicked deducted.
			PlayerScript.currentGold += skirmishBuilding.cost;
		}
	}

	/// <summary>
	/// Left empty so calls to SetSprite do not replace the building sprite copied in Start.
	/// </summary>
	public override void SetSprite(Sprite sprite)
	{
	}
}
