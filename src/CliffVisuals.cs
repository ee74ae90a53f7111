/*
 * Lays out the visuals for a gap in the ground: takes the CliffVisuals component from the current
 * world's cliff prefab, places its left, right and centre pieces around the bound, enables cliff,
 * bridge or dock pieces by gap type, tiles a back texture across the full width, and registers
 * that width as a gap with the ground. A static list tracks every instance from Awake to
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CliffVisuals : MonoBehaviour
{
	public static List<CliffVisuals> instances;

    public Transform leftCliff;
	public Transform rightCliff;
	public Transform centerCliff;

	public Transform leftBridge;
	public Transform rightBridge;

	public Transform leftDock;
	public Transform rightDock;

	public WaterControl waterControl;

	/// <summary>
	/// LeftBridge and RightBridge act as bit flags: DoubleBridge (3) holds both bits, JustCliff (0)
	/// neither.
	/// </summary>
	public enum GapType
	{
        JustCliff = 0,
        LeftBridge, 
        RightBridge,
        DoubleBridge,//i.e. regular

        Dock,
        Ship,
        Gap
    }
	[HideInInspector] public GapType gapType;

	public SpriteRenderer backTexture;
	[HideInInspector] public GameObject[] cliffBackTextures;

	[HideInInspector] public Bound1D gapBound;

	public GameObject usedLeftCliff;
	public GameObject usedRightCliff;

	/// <summary>
	/// Bridges sit this far inside the gap edges, so a gap from 10 to 20 puts them at 10.3125 and
	/// 19.6875.
	/// </summary>
	public static float bridgeCliffOffset = 0.3125f;

    public static CliffVisuals GetCliffVisuals(Bound1D bound, PitCreator.BridgeType gapType, GroundSpriteCreator splitGround)
    {
        // The cast keeps the numeric value, so BridgeType members map to GapType by number, not by
        // name.
        return GetCliffVisuals(bound, (GapType)gapType, splitGround);
    }

    public static CliffVisuals GetCliffVisuals(Bound1D bound, GapType gapType, GroundSpriteCreator splitGround)
    {
        CliffVisuals prefab;
        if (BackgroundManager.bgWorldType == WorldType.CaveWorld)
        {
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCaveCliffVisuals().GetComponent<CliffVisuals>();            
        }
        else if (BackgroundManager.bgWorldType == WorldType.HumanWorld)
        {
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetHumanCliffVisuals().GetComponent<CliffVisuals>();
        }
        else if (BackgroundManager.bgWorldType == WorldType.MountainWorld)
        {
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMountainCliffVisuals().GetComponent<CliffVisuals>();
        }
        else if (BackgroundManager.bgWorldType == WorldType.SnowWorld)
        {
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSnowCliffVisuals().GetComponent<CliffVisuals>();
        }
        else if (BackgroundManager.bgWorldType == WorldType.ShamanJungleWorld)
        {
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShamanJungleCliffVisualsPrefab().GetComponent<CliffVisuals>();
        }
        else if (BackgroundManager.bgWorldType == WorldType.ShamanTempleWorld)
        {
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShamanTempleCliffVisualsPrefab().GetComponent<CliffVisuals>();
        }
        else
        {
            // Worlds without a case of their own use the human-world prefab.
            prefab = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetHumanCliffVisuals().GetComponent<CliffVisuals>();        
        }

        CliffVisuals visuals = prefab;
		
		visuals.transform.SetX(bound.center);

		visuals.leftCliff.SetX(bound.min);
		visuals.leftBridge.SetX(bound.min + bridgeCliffOffset);
		visuals.leftDock.SetX(bound.min);

		visuals.rightCliff.SetX(bound.max);
		visuals.rightBridge.SetX(bound.max - bridgeCliffOffset);
		visuals.rightDock.SetX(bound.max);

        visuals.centerCliff.SetX(bound.center);
        visuals.transform.SetY(GroundSpriteCreator.groundYPosition);

        Transform left, right;
		// Dock takes dock pieces on both sides; every other type tests each side's bridge bit and
		// falls back to the cliff where the bit is absent.
		if(gapType == GapType.Dock)
        {
			left = visuals.leftDock;
			right = visuals.rightDock;
		}
		else
		{
			left = (gapType & GapType.LeftBridge) == GapType.LeftBridge ? visuals.leftBridge : visuals.leftCliff;
			right = (gapType & GapType.RightBridge) == GapType.RightBridge ? visuals.rightBridge : visuals.rightCliff;
		}

        visuals.usedLeftCliff = left.gameObject;
        visuals.usedRightCliff = right.gameObject;

		left.gameObject.SetActive(true);
		right.gameObject.SetActive(true);

        // The full width runs from the left piece's sprite minimum to the right piece's sprite
        // maximum; inactive children are searched too.
        Bound1D fullWidth = new Bound1D(left.GetComponentInChildren<SpriteRenderer>(true).GetBound1D().min, right.GetComponentInChildren<SpriteRenderer>(true).GetBound1D().max);

        Bound1D backboundBound = visuals.backTexture.GetBound1D();
        // The count rounds up and adds one: a width of 10 with tiles 4 wide gives ceil(2.5) + 1 =
        // 4 tiles.
        int textureCount = Mathf.CeilToInt(fullWidth.width / backboundBound.width) + 1;
		if (visuals.waterControl)
		{
			visuals.waterControl.transform.SetXScale(fullWidth.width + 1);
		}
		visuals.cliffBackTextures = new GameObject[textureCount];
		// The original back texture serves as tile 0, so only the remaining tiles are cloned.
		visuals.cliffBackTextures[0] = visuals.backTexture.gameObject;
		// A single tile remains only when the full width is zero or less, and it stays where the
		// prefab put it.
		if (textureCount != 1)
		{
			float singleWidth = backboundBound.width;
			float farthestLeft = fullWidth.min;
			visuals.backTexture.transform.SetX(farthestLeft);
			for (int i = 1; i < textureCount; i++)
			{
                
				GameObject spriteRendererClone = GameObject.Instantiate(visuals.backTexture.gameObject, visuals.transform);
				visuals.cliffBackTextures[i] = spriteRendererClone;
				// Tile i sits i tile widths right of the left edge; tile 0 was moved to that edge
				// above.
				spriteRendererClone.transform.SetX(farthestLeft + i * singleWidth);
				// A random depth offset within ±0.001 keeps overlapping tiles from sharing an
				// exact z.
				spriteRendererClone.transform.localPosition += Vector3.forward * UnityEngine.Random.Range(-0.001f, 0.001f);
            }
		}        
        // The ground is given the drawn sprite width, not the raw bound, so its gap matches the
        // visible pieces.
        splitGround.AddGap(fullWidth);
		visuals.gapBound = fullWidth;

		visuals.transform.SetParent(splitGround.transform);

        visuals.gameObject.AddComponent<SpriteDayColoring>();
		visuals.gapType = gapType;
        return visuals;
	}


	/// <summary>
	/// The setter switches every tile, while the getter reads only the first one.
	/// </summary>
	public bool enableBackTexture
	{
		set 
		{
			for (int i = 0; i < cliffBackTextures.Length; i++)
			{
				cliffBackTextures[i].SetActive(value);
			}
		}
		get
		{
			return cliffBackTextures[0].activeSelf;
		}
	}

    private void Awake()
    {
        if(instances == null)
        {
			instances = new List<CliffVisuals>();
        }
		instances.Add(this);
    }

    private void OnDestroy()
    {
        if (instances != null)
        {
            instances.Remove(this);
        }
    }
}
