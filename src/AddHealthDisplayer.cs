/*
 * Obtains a health-bar object for the chosen type when the unit starts, and points its
 * UnitHealthDisplayer at the nearest HealthUnit up the hierarchy. The bar can optionally be
 * labelled with the name field. Character and building bars are parented to this object and
 * centred on it horizontally, while boss bars are left unparented. The bar is destroyed with this
 * object, or the public methods can detach or destroy it earlier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddHealthDisplayer : MonoBehaviour {
    GameObject healthBar;

    Game.AI.UnitHealthDisplayer unitHealthDisp;
    public healthDisplayerType type;
    public bool forceY;
    [Header("name used only if available")]
    public new string name;

    // Start is called before the first frame update
    void Start(){
        if(type == healthDisplayerType.charchter){
            healthBar = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCharchterHealthBar();
        }else if(type == healthDisplayerType.Building){
            healthBar=Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBuildingHealthBar();
        }else{
            healthBar=Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBossHealthBar();
        }
        unitHealthDisp=healthBar.GetComponent<Game.AI.UnitHealthDisplayer>();
        // GetComponentInParent checks this object first and then its ancestors, so the bar follows
        // the closest HealthUnit.
        unitHealthDisp.eatableObject=GetComponentInParent<HealthUnit>();
        // The label is set only when the bar has a Text assigned and a non-empty name was given;
        // otherwise the bar's own text stays.
        if(unitHealthDisp.unitName && name != null && name.Length > 0){
            unitHealthDisp.unitName.text=name;
        }
        if(type != healthDisplayerType.boss){
            healthBar.transform.SetParent(transform);
            healthBar.transform.SetLocalX(0);
        }
        healthBar.GetComponent<Game.AI.UnitHealthDisplayer>().forceYPos=forceY;
    }
    void OnDestroy(){
        if(healthBar){
            DestroyImmediate(healthBar);
        }
    }

    public void ReleaseHealthDisplayer(){
        Debug.Log("!");
        if(!unitHealthDisp){return;}
        unitHealthDisp.updatePos=false;
        unitHealthDisp.transform.SetParent(null);
        unitHealthDisp.transform.SetZ(-0.001f);
    }
    public void DestroyHealthDisp(){
        if(unitHealthDisp){
            Destroy(unitHealthDisp.gameObject);
        }
    }

    public enum healthDisplayerType{
        charchter,Building,boss
    }
}
