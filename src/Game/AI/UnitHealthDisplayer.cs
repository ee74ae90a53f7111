/*
 * Shows a unit's health as a row of segment sprites and animates segments as health changes. Start
 * clones the template bar into a horizontal row, discards the template and fills every segment.
 * Each LateUpdate converts normalised health to a segment count and flashes each changed segment
 * before lighting or clearing it. It also holds the display at a fixed z and at a y offset taken
 * either from the parent or from a fixed ground line.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game.AI{
    
    public class UnitHealthDisplayer : MonoBehaviour{
        public const float zPos=-4;
        private const float surfaceY=-4.422376f;

        [HideInInspector]public HealthUnit eatableObject;
        public float healthBarOffset;
        public int healthBars=7;
        public GameObject healthBar;
        [HideInInspector]public SpriteRenderer[] bars;
        public Sprite activeSprite;
        public Sprite damageSprite;
        public Sprite damageDisplayerBarSprite;
        [HideInInspector]public SpriteRenderer displayerSpriteRend;
        [HideInInspector]public float ySurfaceDelta;
        private Sprite displayerBarSprite;
        private int currentActiveBars;
        private bool withAnimation;
        [HideInInspector]public bool forceYPos;
        public bool updatePos=true;
        
        public Text unitName;

        private void Awake() {
            // The vertical gap to surfaceY is taken from the initial placement and reapplied every
            // frame.
            ySurfaceDelta=transform.position.y-surfaceY;
        }
        private void Start() {
            displayerSpriteRend=GetComponent<SpriteRenderer>();
            displayerBarSprite=displayerSpriteRend.sprite;
            if(eatableObject == null){
                eatableObject=GetComponentInParent<HealthUnit>();
            }
            
            bars=new SpriteRenderer[healthBars];
            // Without a template the displayer removes itself.
            if(!healthBar){
                Destroy(gameObject);
                return;
            }
            for(int i=0;i < healthBars;i++){
                SpriteRenderer currBar=Instantiate(healthBar, transform, false).GetComponent<SpriteRenderer>();
                bars[i]=currBar;
                // For example, with healthBarOffset 0.2, segment 3 sits 0.6 right of the
                // template's position.
                currBar.transform.localPosition+=i*healthBarOffset*Vector3.right;
            }
            for(int i=0;i < healthBars;i++){
                bars[i].transform.SetLocalZ(-0.0001f);
            }
            Destroy(healthBar);
            
            // Starting at full count lets UpdateBars lower it to the real health at once.
            // withAnimation is still false at that point, so these flashes complete without
            // waiting.
            currentActiveBars=healthBars;
            UpdateBars();
            withAnimation=true;
            
            transform.SetZ(zPos);
            if(!updatePos){
                transform.SetParent(null);
            }
        }

        private void OnEnable() {
            // Casting to UnityEngine.Object makes a destroyed HealthUnit test as missing.
            if(!(eatableObject as UnityEngine.Object)){return;}
            float health=eatableObject.NormalisedHealth();
            // Any positive health shows at least one segment. For example, with 7 segments, 0.4
            // gives round(2.8) + 1 = 4, and 0.95 gives 8, which is capped to 7. Zero health shows
            // none.
            int numberOfActiveBars=Mathf.RoundToInt(health*healthBars);
            if(health > 0) numberOfActiveBars++;
            if(numberOfActiveBars > healthBars){
                numberOfActiveBars=healthBars;
            }
            // Sets sprites directly, without flashing.
            for(int i=0;i < bars.Length;i++){
                if(i >= numberOfActiveBars){
                    bars[i].sprite=null;
                }else{
                    bars[i].sprite=activeSprite;
                }
            }
            currentActiveBars=numberOfActiveBars;
        }

        private void LateUpdate() {
            UpdateBars();
            if(updatePos){
                if(forceYPos){
                    transform.SetY(surfaceY+ySurfaceDelta);
                }else{
                    // This path needs a parent, whose y plus the stored gap becomes the display's
                    // y.
                    transform.SetY(transform.parent.transform.position.y+ySurfaceDelta);
                }
            }
            transform.SetZ(zPos);
        }

        private void UpdateBars(){
            float health=eatableObject.NormalisedHealth();
            int numberOfActiveBars=Mathf.RoundToInt(health*healthBars);
            if(health > 0) numberOfActiveBars++;
            if(numberOfActiveBars > healthBars){
                numberOfActiveBars=healthBars;
            }
            if(currentActiveBars < numberOfActiveBars){
                // Lights each bar above the current count, so the count ends at the target.
                while(currentActiveBars < numberOfActiveBars){
                    currentActiveBars++;
                    if(currentActiveBars!=0){
                        StartCoroutine(DoBarAnimation(bars[currentActiveBars-1], true));
                    }
                }
            }else if(currentActiveBars > numberOfActiveBars){
                while(currentActiveBars > numberOfActiveBars){
                    if(currentActiveBars!=0){
                        // Guards the index when the count is above the array length.
                        if(bars.Length > currentActiveBars-1)
                            StartCoroutine(DoBarAnimation(bars[currentActiveBars-1], false));
                    }
                    currentActiveBars--;
                }
            }
            
        }

        /// <summary>
        /// Shows the damage sprite on the segment and the frame, then after 0.1 s restores the
        /// frame and lights or clears the segment. Without animation there is no wait, so the whole
        /// change happens inside StartCoroutine.
        /// </summary>
        public IEnumerator DoBarAnimation(SpriteRenderer spriteRend, bool activate){
            spriteRend.sprite=damageSprite;
            displayerSpriteRend.sprite=damageDisplayerBarSprite;
            if(withAnimation)
                yield return new WaitForSeconds(0.1f);
            displayerSpriteRend.sprite=displayerBarSprite;
            spriteRend.sprite=activate?activeSprite:null;
        }
    }
}
