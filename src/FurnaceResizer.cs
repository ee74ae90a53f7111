/*
 * Lays out a furnace's parts from furnaceWidth, rerunning on every editor Update while not
 * playing. In play mode, Start applies the layout once. The first Update then passes the rotator
 * to the child Furnace, adds ShrinkOnDeath and removes this component. FurnaceSettings holds the
 * part references and does the sizing.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class FurnaceResizer : MonoBehaviour
{

    [Range(1f, 30f)]
    public float furnaceWidth = 5.2f;
	public float rotatorExtraSize = 1.18f;
    public float furnaceSidesSizeDiff;
    public FurnaceSettings furnaceSettings;
    private void Start()
    {
        furnaceSettings.SetSize(furnaceWidth, rotatorExtraSize, furnaceSidesSizeDiff);
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            Furnace furnace = GetComponentInChildren<Furnace>();
            if (furnace)
            {
                furnace.structureRotator = furnaceSettings.rotator;
            }
            Destroy (this);
			gameObject.AddComponent <ShrinkOnDeath>();
        }
        else
        {
            furnaceSettings.SetSize(furnaceWidth, rotatorExtraSize, furnaceSidesSizeDiff);
        }

    }

    [System.Serializable]
    public struct FurnaceSettings
    {
        public BoxCollider2D furnace;

        public SpriteRenderer leftBorder;
        public SpriteRenderer rightBorder;
        public SpriteRenderer backBorder;

        public StructureRotator rotator;

        public SpriteRenderer backplate;
        /// <summary>
        /// Tints the three borders; the backplate is left unchanged.
        /// </summary>
        public void UpdateColor(Color borderColor)
        {
            leftBorder.color = borderColor;
            backBorder.color = borderColor;
            rightBorder.color = borderColor;
        }
        public void SetSize(float size, float rotatorExtraSize, float portalsSidesSizeDiff)
        {
            
			
            // Snaps size down to a multiple of 0.0625: 5.2 leaves a remainder of 0.0125 and
            // becomes 5.1875.
            size -= size % 0.0625f;
            // Rotator scale is the snapped size plus the extra, e.g. 5.1875 + 1.18 = 6.3675 on
            // every axis.
            Vector3 rotatorSize = Vector3.one * (size + rotatorExtraSize);
            rotator.transform.localScale = rotatorSize;

            // resetting for matrix math sake:
            furnace.transform.parent.localPosition = new Vector3(0, 0, 0);
            furnace.transform.parent.localScale = Vector3.one;
            furnace.transform.localScale = new Vector3(1, 1, 1);
            furnace.transform.localPosition = new Vector3(0, 0, 0);

            // Modifying vals
            furnace.size = new Vector2(size+2, furnace.size.y);
             furnace.transform.SetLocalZRot (0);

			float bottomOfFurnaceLocalY = furnace.transform.localPosition.y - portalsSidesSizeDiff / 2f;
			// localScale.y is 1 after the reset, so borders get Y scale 1 + furnaceSidesSizeDiff.
			float localYScaleOfBorders = furnace.transform.localScale.y + portalsSidesSizeDiff;
			
            // Left border sits at +size/2 and right at −size/2 on local X.
            leftBorder.transform.SetLocalX(size / 2f);
            rightBorder.transform.SetLocalX(-size / 2f);
			if (backplate)
			{
				backplate.transform.SetXScale (size + 2);
			}

			leftBorder.transform.SetYScale (localYScaleOfBorders);
			rightBorder.transform.SetYScale (localYScaleOfBorders);

            backBorder.transform.SetLocalX(0);
			
			if (backplate)
			{
				// Only with a backplate, the furnace's local y is set to minus the backplate's
				// local y and half its height.
				furnace.transform.SetLocalY(-backplate.transform.localPosition.y - backplate.size.y / 2);
			}

			

            // Chaning back border size:
            backBorder.size = new Vector2(size, backBorder.size.y);
            // Back border sprite and collider widths both follow the snapped size.
            BoxCollider2D backBorderColl = backBorder.GetComponent<BoxCollider2D>();
            backBorderColl.size = new Vector2(size, backBorderColl.size.y);
        }
    }
}
