using UnityEngine;

/**
 * 	Attach to game objects that require to build bridges over pits. Must also be the type of bridge required.
 * 	Editor purposes. Do not use during runtime. Use BridgeManager instead.
 **/
[RequireComponent(typeof(BridgeManager))]
[ExecuteInEditMode]
public class PitCreator : MonoBehaviour
{
	public enum	BridgeType
	{
		NoBridge, 
		LeftBridge, 
		RightBridge, 
		DoubleBridge
	};

	public enum	LiquidType
	{
		Non,
		Water,
		Lava
	};

	public static BridgeInstance	bridgeInstancePrefab;

	[Header("Max size builder can build is 7!")]
	 [Range(0, 200)]
	public int		size;
	public BridgeType	bridgeType;

	[Header("If uneven size, will make right bridge bigger")]
	public bool		prioritiesRightBridge;
	public bool		startDown;
	public LiquidType	liquid;

	// Purchase and cost
	[Header("Purchase & Control")]
	[Header("If this object has any electrical inputs, this is ignored")]
	public bool		purchasable = true;
	public int		cost = 50;


	// returns depnding on the level
	public BridgeInstance	getBridgeInstance
	{
		get
		{
			// if it's the human world
			if (BackgroundManager.bgWorldType == WorldType.HumanWorld)
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetHumanBridgeInstance().GetComponent<BridgeInstance>());

			// if it's the cave
			else if (BackgroundManager.bgWorldType == WorldType.CaveWorld)
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCaveBridgeInstance().GetComponent<BridgeInstance>());

			// if it's the mountain
			else if (BackgroundManager.bgWorldType == WorldType.MountainWorld)
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCaveBridgeInstance().GetComponent<BridgeInstance>());

			// if it's the snow world
			else if (BackgroundManager.bgWorldType == WorldType.SnowWorld)
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSnowBridgeInstance().GetComponent<BridgeInstance>());

			// if it's the shamen jungle cave
			else if (BackgroundManager.bgWorldType == WorldType.ShamanJungleWorld)
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShamanJungleBridgeInstance().GetComponent<BridgeInstance>());

			// if it's the shamen temple
			else if (BackgroundManager.bgWorldType == WorldType.ShamanTempleWorld)
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShamanJungleBridgeInstance().GetComponent<BridgeInstance>());

			// return default
			else
				return (Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetHumanBridgeInstance().GetComponent<BridgeInstance>());
		}
	}

	// update bridge when playing
	private void Awake()
	{
		// destroy if this script is alive during runtime
		if (Application.isPlaying)
		{
			// At runtime the pit is built once and this editor-only component then removes itself,
			// so no rebuild runs during play.
			UpdateBridge();
			DestroyImmediate(this);
		}
	}

	// update bridge builder
	private void				UpdateBridge()
	{
		// destroy the bridge
		transform.DestroyAllChildrenImmideate();
		transform.SetY(GroundSpriteCreator.groundYPosition);

		// Width has to be known before the pit is scaled, because the pit's bound decides where
		// each bridge is anchored.
		float destinationWidth = Get_width();

		// enable pit so static buoys position themselves properly
		Pit newPit = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetDisabledPit().GetComponent<Pit>();

		// set position
		newPit.transform.SetParent(transform);
		newPit.transform.localPosition = Vector3.zero;
		newPit.transform.SetXScale(destinationWidth);
		newPit.gameObject.SetActive(true);

		// get bound
		Bound1D	fullBound = newPit.pitBound;

		// create bridge (manager type)
		BridgeManager		bridgeManager = GetComponent<BridgeManager>();
		// set type and update it's bridge
		bridgeManager.bridgeType = bridgeType;

		// create a custom electrical bridging protocol if youd don't one already
		ElectricCustomWiringBridge		customBridge = GetComponent<ElectricCustomWiringBridge>();
		// A wiring bridge component is always present after a rebuild, whether or not a bridge
		// exists.
		if (customBridge == null)
			customBridge = gameObject.AddComponent<ElectricCustomWiringBridge>();

		// get bridge parameters
		if (bridgeType != BridgeType.NoBridge)
		{
			// Each read of getBridgeInstance is used as its own bridge object, so the
			// double-bridge case reads it twice.
			BridgeInstance			bridgeInstance = getBridgeInstance;
			float					posY = -bridgeInstance.boxColl.size.y / 2;
			float					posZ = -0.02f;

			// if double bridge...
			if (bridgeType == BridgeType.DoubleBridge)
			{
				// get second bridge
				BridgeInstance	anotherBridge = getBridgeInstance;

				// ensure it's set correctly
				bridgeInstance.transform.SetLocalZ(posZ);
				anotherBridge.transform.SetLocalZ(posZ);

				// update their sizes
				int				halfSize = size / 2;
				// Example: size 7 gives 3 and 3, then the odd tile makes one side 4.
				anotherBridge.size = halfSize;
				bridgeInstance.size = halfSize;

				// if the left... add one more. else give right one more
				if (size % 2 != 0)
				{
					// anotherBridge is the one placed at fullBound.max, so prioritising it gives
					// the right side the extra tile.
					BridgeInstance	toGiveOne = prioritiesRightBridge ? anotherBridge : bridgeInstance;
					toGiveOne.size++;
				}

				// update their bridges
				bridgeInstance.UpdateBridge();
				anotherBridge.UpdateBridge();

				// invert the other bridge...
				anotherBridge.transform.SetXScale(-anotherBridge.transform.localScale.x);

				// set parents
				bridgeInstance.transform.SetParent(transform);
				anotherBridge.transform.SetParent(transform);

				// set position of each
				bridgeInstance.transform.SetX(fullBound.min);
				anotherBridge.transform.SetX(fullBound.max);

				// set y
				bridgeInstance.transform.SetLocalY(posY);
				anotherBridge.transform.SetLocalY(posY);
			}
			else
			{
				// set parent
				bridgeInstance.transform.SetParent(transform);
			

				// set size
				bridgeInstance.size = size;

				// update bridge
				bridgeInstance.UpdateBridge();

				// ensure it's set correctly
				bridgeInstance.transform.SetLocalZ(posZ);
				// A left bridge keeps scale 1 at the left edge; a right bridge is mirrored and
				// anchored at the right edge.
				bridgeInstance.transform.SetXScale(bridgeType == BridgeType.LeftBridge ? 1 : -1);
				bridgeInstance.transform.SetX(bridgeType == BridgeType.LeftBridge ? fullBound.min : fullBound.max);
				bridgeInstance.transform.SetLocalY(posY);
			}

			// check if there is a switch on it
			bridgeManager.SetButtonState(!startDown);

			// if there is no electrcall vlaues being sent to it
			ElectricInputBooleanAction	electricBoolean = GetComponent<ElectricInputBooleanAction>();
			// Any wired electrical input overrides the purchase setting, so no button is spawned
			// then.
			if (!electricBoolean || electricBoolean.listenerOutputs.Count == 0)
			{
				// if this bridge is purchaseable
				if (purchasable)
				{
					// create button
					GameObject				activateBridge = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBridgeButton();
					activateBridge.transform.SetParent(transform);
					activateBridge.transform.SetLocalX(0);

					// set attributes
					PurchaseGameobjectActivation	buttonAction = activateBridge.GetComponentInChildren<PurchaseGameobjectActivation>();
					buttonAction.bridgeManager = bridgeManager;
					buttonAction.cost = cost;
				}
				else
				{
					// create button
					GameObject				activateBridge = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBridgeUnpurchasableButton();
					activateBridge.transform.SetParent(transform);
					activateBridge.transform.SetLocalX(0);
				}
			}
		}
		else {
			// remove the bridge manager if there is no bridge
			if (Application.isPlaying)
				Destroy(bridgeManager);
		}

		// create liquid
		if (liquid != LiquidType.Non)
		{
			// create
			GameObject	liquidObj = null;
			// Any liquid other than lava falls back to boat water.
			if (liquid == LiquidType.Lava)
				liquidObj = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShamanTempleLava();
			else
				liquidObj = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBoatWater();
			
			// set parent
			liquidObj.transform.SetParent(transform);

			// set position...
			WaterControl	controller = liquidObj.GetComponentInChildren<WaterControl>();
			liquidObj.transform.localPosition = Vector3.zero;
			liquidObj.transform.SetY(0);
			// The liquid is stretched to the pit's full bound width, not to the bridge size.
			controller.transform.SetXScale(fullBound.width);
		}
	}

	// draw gizmo
	void	OnDrawGizmosSelected()
	{
		// Selecting the object in the editor rebuilds all children every gizmo draw, so scene
		// edits show immediately.
		UpdateBridge();

		// get position and scal
		Vector3		position = transform.position;
		float		halfWidth = Get_width() / 2;

		// get hooks' positions
		Vector3		hookLeft = position - Vector3.right * halfWidth;
		Vector3		hookRight = position + Vector3.right * halfWidth;

		// draw the line
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(hookLeft, hookRight);

		// draw the spheres onthe end
		Gizmos.DrawWireSphere(hookLeft, 0.8f);
		Gizmos.DrawWireSphere(hookRight, 0.8f);
	}


	/// <summary>
	/// Width is the bridge start piece (doubled for a double bridge) plus size repeated tiles.
	/// Example: start 2, tile 1, size 5, double gives 2*2 + 5 = 9.
	/// </summary>
	float	Get_width()
	{
		// The cached instance is destroyed before every return, so this test passes again on the
		// next call and a fresh instance is fetched each time.
		if (!bridgeInstancePrefab)
		{
			// get bridge instance from resources
			bridgeInstancePrefab = getBridgeInstance;
			bridgeInstancePrefab.transform.SetParent(transform);
			bridgeInstancePrefab.UpdateBridge();
		}

		// base width on bridge size and how many tiles they are
		float		width = 0;

		// if no bridge...
		if (bridgeType == BridgeType.NoBridge)
		{
			// With no bridge the width is only the repeated tiles, with no start pieces.
			width = size * bridgeInstancePrefab.SizeOfRepeatedSprite();
			DestroyImmediate(bridgeInstancePrefab.gameObject);
			return (width);
		}

		float		bridgeStartWidth = bridgeInstancePrefab.WidthWithXRepeated(0);

		// twice the single bridge size
		if (bridgeType == BridgeType.DoubleBridge)
			bridgeStartWidth *= 2;
		

		// calculate e.xpand size...
		width += bridgeStartWidth + bridgeInstancePrefab.SizeOfRepeatedSprite() * size;
		bridgeInstancePrefab.gameObject.SetActive(false);
		DestroyImmediate(bridgeInstancePrefab.gameObject);
		return (width);
	}
}
