/*
 * Sizes a fan assembly to a chosen width. Because of ExecuteInEditMode, Update reapplies the
 * settings every editor frame. In play mode it runs once: it passes the rotator to the child Fan,
 * adds ShrinkOnDeath and destroys itself. FanSettings holds the part references. SetSize snaps the
 * width to whole tiles of the fan sprite and fits the rotator, sprite, collider and back border to
 * it. PostPlaySetup swaps the border renderers for four new sprite objects.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class FanResizer : MonoBehaviour
{
    public FanSettings fanSettings;
    [Range(1, 30)] public float fanWidth = 5.2f;
    public float fanSidesSizeDiff = -0.52f;
    public float rotatorExtraSize = 1.18f;
    [Range(0, 2)] public float backBorderThickness = 0.3f;
    [Range(0, 2)] public float sideBorderThickness = 0.2f;

    void Update()
    {
        fanSettings.SetSize(fanWidth, rotatorExtraSize, backBorderThickness, sideBorderThickness, fanSidesSizeDiff);
        if (Application.isPlaying)
        {
            var fan = GetComponentInChildren<Fan>();
            if (fan)
            {
                fan.structureRotator = fanSettings.rotator;
            }
            // The Destroy that follows stops Update from running again, so ShrinkOnDeath is added
            // only once.
            gameObject.AddComponent<ShrinkOnDeath>();
            Destroy(this);
        }

    }

    public const float fanBackThickness = 9f / 16f; //its not a typo.. it's 9/16 and a Thickness :P
    public const float fanZPos = -5;
    [Serializable]
    public struct FanSettings
    {
        public Transform fan;
        public SpriteRenderer leftBorder;
        public SpriteRenderer rightBorder;
        public SpriteRenderer backBorder;
        public StructureRotator rotator;

        public void UpdateColor( Color borderColor )
        {
            leftBorder.color = borderColor;
            backBorder.color = borderColor;
            rightBorder.color = borderColor;
        }

        public void SetSize(float size, float rotatorExtraSize, float backBorderThickness, float sideBorderThickness, float portalsSidesSizeDiff )
        {
            // The rotator is scaled from the unsnapped size, so 5.2 + 1.18 gives 6.38 on every
            // axis.
            var rotatorSize = Vector3.one * (size + rotatorExtraSize);
            rotator.transform.localScale = rotatorSize;
            var fanSprite = fan.GetComponentInChildren<SpriteRenderer>();
            var coll = fan.GetComponentInChildren<BoxCollider2D>();
            var anim = fanSprite.GetComponent<LoopedAnimation>();

            // Side borders are hidden and the back border's renderer is switched off. The fan
            // sprite is set to tiled so its size can span several frames side by side.
            leftBorder.gameObject.SetActive(false);
            rightBorder.gameObject.SetActive(false);
            backBorder.enabled = false;
            fanSprite.drawMode = SpriteDrawMode.Tiled;

            var fanSprites = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetFanSprite();

            // An animation is added only when none exists, with one frame per fan sprite, each
            // lasting 0.1 s.
            if (!anim)
            {
                anim = fanSprite.gameObject.AddComponent<LoopedAnimation>();
                anim.animationParts = new System.Collections.Generic.List<Game.Animation.SpriteFrame>();
                for (int i = 0; i < fanSprites.Length; i++)
                {
                    anim.animationParts.Add(new Game.Animation.SpriteFrame(0.1f, fanSprites[i]));
                }
            }

            var pixelSize = new Vector2(fanSprites[0].Width(), fanSprites[0].Height());
            // The width is snapped down to whole sprite widths, with a minimum of one. For a tile
            // 0.8 wide, 5.2 / 0.8 = 6.5 becomes 6 tiles, giving a size of 4.8.
            int expansionTimes = (int)(size / pixelSize.x);
            if (expansionTimes <= 0)
            {
                expansionTimes = 1;
            }

            size = expansionTimes * pixelSize.x;
            fanSprite.size = new Vector2(size, pixelSize.y);
            fanSprite.sprite = fanSprites[0];

            // Scales along the chain are reset to one so the tiled sprite and collider widths are
            // not multiplied by the hierarchy.
            fan.transform.parent.localScale = Vector3.one;
            fan.transform.parent.localPosition = new Vector3();
            fan.transform.localScale = new Vector3(1,1,1);
            fanSprite.transform.localScale = Vector3.one;
            coll.size = new Vector2(size, coll.size.y);

            // The back border matches the snapped width and is raised by half its thickness,
            // 0.28125, above the fan's local y.
            backBorder.transform.SetXScale(size);
            backBorder.transform.SetLocalY(fan.transform.localPosition.y + fanBackThickness / 2);
            backBorder.transform.SetYScale(fanBackThickness);

            fan.transform.parent.SetZ(-2.647f);
        }

        public void PostPlaySetup(float size, float rotatorExtraSize, float backBorderThickness, float sideBorderThickness, float portalsSidesSizeDiff)
        {
            var left = this.leftBorder.gameObject;
            var right = this.rightBorder.gameObject;
            var back = this.backBorder.gameObject;

            // Only the SpriteRenderer components are destroyed; their GameObjects remain.
            UnityEngine.Object.Destroy(this.leftBorder);
            UnityEngine.Object.Destroy(this.rightBorder);
            UnityEngine.Object.Destroy(this.backBorder);

            float yPos = this.fan.transform.localPosition.y + this.fan.transform.lossyScale.y / 2;

            float halfSize = size / 2;

            // The four renderers are parented to the fan's parent, flipped vertically and
            // unrotated. Left and right sit at plus and minus size/2, center and back at 0, all at
            // y equal to the fan's local y plus half its world height, and at local z -2.
            SpriteRenderer leftSpr = new GameObject("left").AddComponent<SpriteRenderer>();
            SpriteRenderer rightSpr = new GameObject("right").AddComponent<SpriteRenderer>();
            SpriteRenderer centerSpr = new GameObject("center").AddComponent<SpriteRenderer>();
            SpriteRenderer backSpr = new GameObject("back").AddComponent<SpriteRenderer>();

            leftSpr.flipY = true;
            rightSpr.flipY = true;
            centerSpr.flipY = true;
            backSpr.flipY = true;

            leftSpr.transform.SetParent(this.fan.transform.parent);
            rightSpr.transform.SetParent(this.fan.transform.parent);
            centerSpr.transform.SetParent(this.fan.transform.parent);
            backSpr.transform.SetParent(this.fan.transform.parent);

            leftSpr.transform.localEulerAngles = Vector3.zero;
            rightSpr.transform.localEulerAngles = Vector3.zero;
            centerSpr.transform.localEulerAngles = Vector3.zero;
            backSpr.transform.localEulerAngles = Vector3.zero;

            leftSpr.transform.localPosition = new Vector3(-halfSize, yPos, -2f);
            rightSpr.transform.localPosition = new Vector3(halfSize, yPos, -2f);
            centerSpr.transform.localPosition = new Vector3(0, yPos, -2f);
            backSpr.transform.localPosition = new Vector3(0, yPos, -2f);

            leftSpr.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalLeftSprite();
            rightSpr.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalRightSprite();
            centerSpr.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalCenterSprite();
            backSpr.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalBackSprite();
            // The back sprite is narrowed by 0.75, so a size of 4.8 passes a width of 4.05 at
            // position 0.
            backSpr.SetLocalBound1D(Bound1D.PosWidth( 0, (size - 0.75f)));
        }
    }
}
