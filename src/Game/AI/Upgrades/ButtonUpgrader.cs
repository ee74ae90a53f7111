/*
 * A clickable button that passes presses to a UnitUpgrader and shows feedback. Start leaves it
 * disabled until Intialize binds it to a unit, enables it and, if doUpgradeAnimation is set,
 * attaches an upgrade animation to the unit. On release it asks the unit to upgrade. Success plays
 * the animation and sound, raises onUse and spawns two benefit bubbles; failure plays a no-money
 * sound. Either way, SetLevel then refreshes the icon for the unit's level. Upgrade sprites are
 * loaded once into a static array shared by all buttons.
 */
using Game.Audio;
using UnityEngine;
using UnityEngine.Events;

namespace Game.AI.Upgrades
{
    public class ButtonUpgrader : Button
    {
        public const float localZPos = -0.00001f;
        public bool useUpgradeSprites = true;
        public bool doUpgradeAnimation = true;
        public bool doUpgradeSound = true;

        [HideInInspector]
        public UnitUpgrader unitUpgrader;  
        public static Sprite[] upgradeSprites;        
        [HideInInspector]
        public SpriteRenderer glowSprite;
        [HideInInspector]
        public OneTimeAnimation oneTimeAnimation;
        [HideInInspector]
        public UnityEvent onUse;

        public UpgradeBenefitType firstBenefitIcon;
        public UpgradeBenefitType secondBenefitIcon;


        public override void Awake()
        {
            onUse = new UnityEvent();
            showInPregameScreen = false;
            // Only the first Awake loads the sprites; later buttons reuse the static array.
            if (upgradeSprites == null)
            {
                upgradeSprites = new Sprite[4];
                upgradeSprites[0] = Resources.Load<Sprite>("Sprites/MainUI/Soldier/SoldierLevel0");
                upgradeSprites[1] = Resources.Load<Sprite>("Sprites/MainUI/Soldier/SoldierLevel1");
                upgradeSprites[2] = Resources.Load<Sprite>("Sprites/MainUI/Soldier/SoldierLevel2");
                upgradeSprites[3] = Resources.Load<Sprite>("Sprites/MainUI/Soldier/SoldierLevel3");
            }
            base.Awake();
            if (transform.childCount > 0)
            {
                glowSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
                if (glowSprite)
                    glowSprite.enabled = false;
            }
            transform.SetLocalZ(localZPos);

        }
        public override void Start()
        {
            base.Start();
            // The button stays disabled until Intialize supplies a unit.
            enabled = false;
            SetLevel();
        }
        public void Intialize(UnitUpgrader unit)
        {
            unitUpgrader = unit;
            enabled = true;
            SetLevel();


            if (doUpgradeAnimation)
            {
                oneTimeAnimation = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetUpgradeAnimation().GetComponentInChildren<OneTimeAnimation>();
                // The animation is reparented to the unit at its origin, offset -0.1 in local z.
                // It has no sprite until played.
                oneTimeAnimation.transform.SetParent(unit.transform);
                oneTimeAnimation.transform.localPosition = new Vector3(0, 0, -0.1f);
                oneTimeAnimation.spriteRend.sprite = null;
            }
        }
        public override void OnRelease()
        {
            if (unitUpgrader != null)
            {
                if (unitUpgrader.TryUpgrade())
                {
                    if (doUpgradeAnimation)
                        oneTimeAnimation.Play();
                    PlayUpgardeSFX();
                    onUse.Invoke();
                    // The two bubbles appear 1 unit above the button, 0.5 to either side.
                    UpgradeInfoBubble.CreateUpgradeInfoBubble(firstBenefitIcon, transform.position + new Vector3(0.5f, 1f));
                    UpgradeInfoBubble.CreateUpgradeInfoBubble(secondBenefitIcon, transform.position + new Vector3(-0.5f, 1f));
                }
                else
                {
                    PlayNoMoneySFX();
                }
                SetLevel();
            }
        }

        public virtual void PlayUpgardeSFX()
        {
            if(doUpgradeSound)
            OtherSFX.PlayUpgrade(transform.position.x);
        }
        public virtual void PlayNoMoneySFX()
        {
            OtherSFX.PlayNoMoney(transform.position.x);
        }
        public override void MouseOver(bool mousingOver)
        {
            base.MouseOver(mousingOver);
            if (glowSprite != null)
            {
                glowSprite.enabled = mousingOver;
            }
        }

        public override string Description()
        {
            if (unitUpgrader == null)
            {
                return string.Empty;
            }
            return unitUpgrader.Description();
        }
        public virtual void SetLevel()
        {
            if (unitUpgrader != null)
            {
                // This also links the upgrader back to this button, which CarrotUpgrader uses to
                // position its popup text.
                unitUpgrader.buttonUpgrader = this;
            }
            if (!useUpgradeSprites)
            {
                return;
            }

            // The level is clamped to the last sprite: levels 0 to 3 map directly and level 5 uses
            // sprite 3. With no upgrader the sprite is null.
            Sprite sprite = unitUpgrader == null ? null : upgradeSprites[unitUpgrader.level >= upgradeSprites.Length ? upgradeSprites.Length - 1 : unitUpgrader.level];
            spritRend.sprite = sprite;
            unselected = sprite;
            selected = sprite;
            mouseOver = sprite;
        }
    }
}
