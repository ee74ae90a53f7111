/*
 * Resizes a trampoline and its three borders every frame, in edit mode too, from the inspector
 * widths and thicknesses. SetSize resets the trampoline's transform to fixed values, stretches it
 * to the width, and places the side and back borders around it. UpdateColor tints the borders.
 * PostPlaySetup swaps the border renderers for four sprite renderers placed from the same width.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class TrampolineResizer : MonoBehaviour
{
    [Serializable]
    public struct TrampolineSettings
    {
        public MeshRenderer trampoline;
        public SpriteRenderer leftBorder;
        public SpriteRenderer rightBorder;
        public SpriteRenderer backBorder;
        public StructureRotator rotator;
        BoxCollider2D trampolineCollider;

        public void UpdateColor(Color borderColor)
        {
            leftBorder.color = borderColor;
            backBorder.color = borderColor;
            rightBorder.color = borderColor;
        }

        public void SetSize(float size, float rotatorExtraSize, float backBorderThickness, float sideBorderThickness, float portalsSidesSizeDiff)
        {
            // The rotator scales uniformly to width plus the extra, e.g. 5.2 + 1.18 = 6.38.
            Vector3 rotatorScale = Vector3.one * (size + rotatorExtraSize);
            rotator.transform.localScale = rotatorScale;

            // Resetting parent scale, local scale and position on each call keeps the per-frame
            // calls from compounding.
            trampoline.transform.parent.localScale = Vector3.one;
            trampoline.transform.localScale = new Vector3(5.2f, 1.617f, 1);
            trampoline.transform.localPosition = new Vector3(0, -.5069f, 0);


            if (!trampoline)
            {
                trampolineCollider = trampoline.GetComponent<BoxCollider2D>();
                trampolineCollider.size = new Vector2(1, .0896f);
                trampolineCollider.offset = new Vector2(0, .04f);
            }
            trampoline.transform.SetXScale(size);
            trampoline.transform.SetLocalZRot(180);
            // Side borders share a height adjusted by the size difference. With -0.52, their
            // centre moves from -0.5069 to -0.2469 and their y scale becomes 1.617 - 0.52 = 1.097.
            float recursiveCenterYPos = trampoline.transform.localPosition.y - portalsSidesSizeDiff / 2;
            float recursiveYScale = trampoline.transform.localScale.y + portalsSidesSizeDiff;

            // Each side border's centre sits half its thickness beyond the trampoline's half
            // width, e.g. 2.6 + 0.1 = 2.7 for width 5.2 and thickness 0.2.
            leftBorder.transform.SetLocalX(-size / 2 - sideBorderThickness / 2);
            rightBorder.transform.SetLocalX(size / 2 + sideBorderThickness / 2);
            leftBorder.transform.SetLocalY(recursiveCenterYPos);
            rightBorder.transform.SetLocalY(recursiveCenterYPos);
            leftBorder.transform.SetXScale(sideBorderThickness);
            rightBorder.transform.SetXScale(sideBorderThickness);
            leftBorder.transform.SetYScale(recursiveYScale);
            rightBorder.transform.SetYScale(recursiveYScale);

            backBorder.transform.SetLocalX(0);
            // The back border spans the width plus both side thicknesses, 5.2 + 0.4 = 5.6, and
            // sits above the trampoline's top edge by half its own height.
            backBorder.transform.SetXScale(sideBorderThickness * 2 + size);
            // This reads the back border's y scale before the next line sets it, so the scale used
            // is the one it had before this call.
            backBorder.transform.SetLocalY(trampoline.transform.localPosition.y + trampoline.transform.lossyScale.y / 2 + backBorder.sprite.Height() * backBorder.transform.lossyScale.y / 2);
            backBorder.transform.SetYScale(backBorderThickness);
        }

        public void PostPlaySetup( float size, float rotatorExtraSize, float backBorderThickness, float sideBorderThickness, float portalsSidesSizeDiff)
        {
            var leftCopy = leftBorder.gameObject;
            var rightCopy = rightBorder.gameObject;
            var backCopy = backBorder.gameObject;
            // Destroy here removes the three border SpriteRenderer components; their GameObjects
            // remain.
            Destroy(leftBorder);
            Destroy(rightBorder);
            Destroy(backBorder);
            // The new sprites sit at the trampoline's top edge at z -2, with the left and right
            // ones at minus and plus half the width.
            float backPosY = trampoline.transform.localPosition.y + trampoline.transform.lossyScale.y / 2;
            float xOffset = size / 2;

            var leftRenderer = new GameObject("left").AddComponent<SpriteRenderer>();
            var rightRenderer = new GameObject("right").AddComponent<SpriteRenderer>();
            var centerRenderer = new GameObject("center").AddComponent<SpriteRenderer>();
            var backRenderer = new GameObject("back").AddComponent<SpriteRenderer>();
            leftRenderer.flipY = true;
            rightRenderer.flipY = true;
            centerRenderer.flipY = true;
            backRenderer.flipY = true;
            leftRenderer.transform.SetParent(trampoline.transform.parent);
            rightRenderer.transform.SetParent(trampoline.transform.parent);
            centerRenderer.transform.SetParent(trampoline.transform.parent);
            backRenderer.transform.SetParent(trampoline.transform.parent);
            leftRenderer.transform.localEulerAngles = Vector3.zero;
            rightRenderer.transform.localEulerAngles = Vector3.zero;
            centerRenderer.transform.localEulerAngles = Vector3.zero;
            backRenderer.transform.localEulerAngles = Vector3.zero;
            leftRenderer.transform.localPosition = new Vector3(-xOffset, backPosY, -2);
            rightRenderer.transform.localPosition = new Vector3(xOffset, backPosY, -2);
            centerRenderer.transform.localPosition = new Vector3(0, backPosY, -2);
            backRenderer.transform.localPosition = new Vector3(0, backPosY, -2);
            leftRenderer.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalLeftSprite();
            rightRenderer.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalRightSprite();
            centerRenderer.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalCenterSprite();
            backRenderer.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalBackSprite();

            // The back sprite is stretched to the width less 0.75, e.g. 4.45 for width 5.2,
            // centred at 0.
            backRenderer.SetLocalBound1D(Bound1D.PosWidth(
                0,
                size - .75f));
        }
    }
    public TrampolineSettings trampolineSettings;
    [Range(1, 30)]
    public float trampolineWidth = 5.2f;
    public float trampolineSidesSizeDiff = -.52f;
    public float rotatorExtraSize = 1.18f;
    [Range(0, 2)]
    public float backBorderThickness = .30f;
    [Range(0, 2)]
    public float sideBorderThickness = .20f;

    void Update()
    {
        trampolineSettings.SetSize(trampolineWidth, rotatorExtraSize, backBorderThickness, sideBorderThickness, trampolineSidesSizeDiff);
    }
}
