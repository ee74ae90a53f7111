/*
 * Gives a unit a minimap marker. A one-time static setup sorts the minimap sprites into per-type
 * slots by sprite name. Each instance then takes a marker object from the resource helper, sets
 * the sprite for its iconType, parents the marker and centres it horizontally. bubbleLocalOffset
 * supplies a per-type offset from a static table.
 */
using UnityEngine;

public class MiniMapIcon : MonoBehaviour {

    public enum MiniMapIconType{
        Soldier = 0,Archer,Carrot,Cow,Queen,Builder,Neutral,Chobo,
        Length,
    }

    public static Sprite[] normIcons;
    public static Sprite[] heldIcons;
    public static bool intialized=false;
    SpriteRenderer spriteRend;
    public MiniMapIconType iconType;
    [HideInInspector]
    public Game.AI.Upgrades.UnitUpgrader unitUpgrader;

    public static void Intialize(){
        if(intialized)return;
        // The flag is set before loading, so the sprites are read at most once.
        intialized=true;
        Sprite[] multSprr=Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMiniMapSprites();
        // The eight slots match the types before Length. Neutral has no matching sprite name, so
        // its slot stays null.
        normIcons=new Sprite[8];
        heldIcons=new Sprite[8];
        for(int i=0;i<multSprr.Length;i++){
            // Names must match exactly, including the space in "Builder icon"; any other name is
            // ignored.
            switch(multSprr[i].name){
                case ("ArcherIcon"): normIcons[(int)MiniMapIconType.Archer]=multSprr[i]; break;
                case ("CarrotIcon"): normIcons[(int)MiniMapIconType.Carrot]=multSprr[i]; break;
                case ("CowIcon"): normIcons[(int)MiniMapIconType.Cow]=multSprr[i]; break;
                case ("SoldierIcon"): normIcons[(int)MiniMapIconType.Soldier]=multSprr[i]; break;
                case ("QueenIcon"): normIcons[(int)MiniMapIconType.Queen]=multSprr[i]; break;
                case ("Builder icon"): normIcons[(int)MiniMapIconType.Builder]=multSprr[i]; break;
                case ("ChoboIcon"): normIcons[(int)MiniMapIconType.Chobo]=multSprr[i]; break;
            }
        }
        for(int i=0;i<multSprr.Length;i++){
            if(multSprr[i]==null){
                multSprr[i]=normIcons[(int)MiniMapIconType.Carrot];
            }
        }
    }

    void Start(){
        Intialize();
        
        Sprite icon=normIcons[(int)iconType];
        // Types whose slot is null get no marker at all.
        if(icon!=null){
            spriteRend=Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMiniMapIcon().GetComponent<SpriteRenderer>();
            spriteRend.sprite=icon;
            spriteRend.transform.SetParent(transform);
            spriteRend.transform.SetLocalX(0);
        }

        unitUpgrader=GetComponent<Game.AI.Upgrades.UnitUpgrader>();
    }

    void Update(){
       
    }
    /// <summary>
    /// Nine entries cover every value up to Length; only index 6 (Neutral) sits higher, at y 2
    /// instead of 1.825.
    /// </summary>
    public static Vector3[] unitBubbleOffset={new Vector3(0.45f,1.825f, 0.4f)
        ,new Vector3(0.45f,1.825f, 0.4f), new Vector3(0.45f,1.825f, 0.4f), new Vector3(0.45f,1.825f, 0.4f)
        , new Vector3(0.45f,1.825f, 0.4f), new Vector3(0.45f,1.825f, 0.4f), new Vector3(0.45f,2, 0.4f)
        , new Vector3(0.45f,1.825f, 0.4f), new Vector3(0.45f,1.825f, 0.4f), };

    public Vector3 bubbleLocalOffset{
        get{
            // Any index past the table falls back to the first entry.
            if((int)iconType>=unitBubbleOffset.Length)return unitBubbleOffset[0];
            return unitBubbleOffset[(int)iconType];
        }
    }
}
