/*
 * Lays out a pair of portals, each with a mesh, border sprites at both sides and behind it, and an
 * optional rotator handle scaled around it. The component runs in edit mode, where Update sizes
 * and colors both portals every frame from the shared settings. In play mode Awake tags the
 * holders "IL", and Start has PostPlaySetup swap each portal's edit-time borders for runtime
 * sprites, pick materials and add a static Rigidbody2D, then disables and destroys this component
 * so no more layout runs.
 */
using Game;
using UnityEngine;

[ExecuteInEditMode]
public class PortalManager : MonoBehaviour
{

    /// <summary>
    /// Border sprites sit 0.001 lower in z than this, at -0.281.
    /// </summary>
    private const float portalzPos = -.28f;
    private const float portalBordersZPos = portalzPos - .001f;
    [Range(1f, 100f)]
    public float portalWidth = 3.6f;
    public float rotatorExtraSize = 2.5f;
    [Range(0f, 2f)]
    public float backBorderThickness = .1f;
    [Range(0f, 2f)]
    public float sideBorderThickness = .2f;
    public float portalsSidesSizeDiff;
    public PortalMatType portalMatType;
    public PortalSettings portal1, portal2;

    /// <summary>
    /// UpdateColor, SetSize and PostPlaySetup are called on the struct stored in portal1 or portal2
    /// itself, so the cached portalColl survives between SetSize calls.
    /// </summary>
    [System.Serializable]
    public struct PortalSettings
    {
        public LocalPortalHolder portalHolder;
        public MeshRenderer portal;
        public SpriteRenderer leftBorder;
        public SpriteRenderer rightBorder;
        public SpriteRenderer backBorder;
        public StructureRotator rotator;
        /// <summary>
        /// Filled by the first SetSize call, which also sets the collider's size and offset; later
        /// calls leave the collider alone.
        /// </summary>
        BoxCollider2D portalColl;
        public void UpdateColor(Color borderColor)
        {
            leftBorder.color = borderColor;
            backBorder.color = borderColor;
            rightBorder.color = borderColor;
        }

        /// <summary>
        /// Lays out the mesh and three borders for a portal size world units wide; the mesh's base
        /// scale and position are fixed values reapplied on every call.
        /// </summary>
        public void SetSize(float size, float rotatorExtraSize, float backBorderThickness, float sideBorderThickness, float portalsSidesSizeDiff)
        {
            // The rotator spans the width plus the extra, e.g. 3.6 + 2.5 = 6.1.
            Vector3 vScale = (Vector3.one * ((size) + (rotatorExtraSize)));
            if (rotator != null)
                rotator.transform.localScale = vScale;
            // Resetting the parent to unit scale keeps the local scales below from being
            // multiplied by it.
            portal.transform.parent.localScale = Vector3.one;

            portal.transform.localScale = new Vector3(5.2f, 1.617f, 1f);
            portal.transform.localPosition = new Vector3(0f, -.5069f, 0f);
            if (!portalColl)
            {
                portalColl = portal.GetComponent<BoxCollider2D>();
                portalColl.size = new Vector2(1f, .0896f);
                portalColl.offset = new Vector2(0f, -.3851f);
            }

            // The mesh's x scale becomes the portal width, replacing the 5.2 set above.
            portal.transform.SetXScale(size);
            portal.transform.SetLocalZRot(180f);

            // Side borders grow by portalsSidesSizeDiff and move down by half of it, so for a
            // sprite one unit tall the top end stays put and only the bottom extends.
            float pos = portal.transform.localPosition.y - portalsSidesSizeDiff / 2;
            float yScale = portal.transform.localScale.y + (portalsSidesSizeDiff);

            // Each side border is centered half its thickness outside the portal edge: width 3.6
            // and thickness 0.2 put them at -1.9 and 1.9, touching the mesh edges.
            leftBorder.transform.SetLocalX(-(size) / 2 - (sideBorderThickness / 2));
            rightBorder.transform.SetLocalX(+(size) / 2 + (sideBorderThickness / 2));

            leftBorder.transform.SetLocalY(pos);
            rightBorder.transform.SetLocalY(pos);

            leftBorder.transform.SetXScale(sideBorderThickness);
            rightBorder.transform.SetXScale(sideBorderThickness);

            leftBorder.transform.SetYScale(yScale);
            rightBorder.transform.SetYScale(yScale);


            backBorder.transform.SetLocalX(0f);
            // Back border spans the portal plus both side borders, 3.6 + 0.4 = 4.0 in the example.
            backBorder.transform.SetXScale(sideBorderThickness * 2 + size);

            // Sits above the portal center by half the portal's world height plus half the
            // border's own world height; it reads the border's scale before SetYScale below, so a
            // new thickness shows up in position on the following Update.
            backBorder.transform.SetLocalY(portal.transform.localPosition.y + (portal.transform.lossyScale.y / 2) + ((backBorder.sprite.Height() * backBorder.transform.lossyScale.y) / 2));
            backBorder.transform.SetYScale(backBorderThickness);

            leftBorder.transform.SetZ(portalBordersZPos);
            rightBorder.transform.SetZ(portalBordersZPos);
            backBorder.transform.SetZ(portalBordersZPos);
            // In edit mode the mesh sits 0.181 lower in z than in play, where PostPlaySetup puts
            // it at portalzPos.
            portal.transform.SetZ(portalzPos - .181f);
        }

        /// <summary>
        /// Runs once at play start: replaces the edit-time borders with four new sprite objects,
        /// moves the collider, picks materials, makes the body static and tags all parts "IL".
        /// </summary>
        public void PostPlaySetup(float size, float rotatorExtraSize, float backBorderThickness, float sideBorderThickness, float portalsSidesSizeDiff, PortalMatType portalMaterialType)
        {
            // These remove only the SpriteRenderer components; Unity delays destruction to the end
            // of the frame, so IgnoreLight can still tag their objects below.
            Destroy(leftBorder);
            Destroy(rightBorder);
            Destroy(backBorder);

            // Local y of the portal's top edge; the four new sprites start there at z -2 and are
            // moved to the border depth further down.
            float pos = portal.transform.localPosition.y + (portal.transform.lossyScale.y / 2f);
            float halfSize = size / 2;


            //intialize sprites
            SpriteRenderer left = new GameObject("left").AddComponent<SpriteRenderer>();
            SpriteRenderer right = new GameObject("right").AddComponent<SpriteRenderer>();
            SpriteRenderer center = new GameObject("center").AddComponent<SpriteRenderer>();
            SpriteRenderer bck = new GameObject("back").AddComponent<SpriteRenderer>();

            left.flipY = true;
            right.flipY = true;
            center.flipY = true;
            bck.flipY = true;

            left.transform.SetParent(portal.transform.parent);
            right.transform.SetParent(portal.transform.parent);
            center.transform.SetParent(portal.transform.parent);
            bck.transform.SetParent(portal.transform.parent);

            left.transform.localEulerAngles = Vector3.zero;
            right.transform.localEulerAngles = Vector3.zero;
            center.transform.localEulerAngles = Vector3.zero;
            bck.transform.localEulerAngles = Vector3.zero;

            left.transform.localPosition = new Vector3(-halfSize, pos, -2f);
            right.transform.localPosition = new Vector3(halfSize, pos, -2f);
            center.transform.localPosition = new Vector3(0, pos, -2f);
            bck.transform.localPosition = new Vector3(0, pos, -2f);

            left.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalLeftSprite();
            right.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalRightSprite();
            center.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalCenterSprite();
            bck.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalBackSprite();

            // Sized from a width of the portal size minus the back sprite's own width and both
            // side thicknesses, centered at 0.
            bck.SetLocalBound1D(Bound1D.PosWidth(0f, size - bck.sprite.Width() - (sideBorderThickness * 2)));

            //setting colliders to bottom
            BoxCollider2D portalColl = portal.GetComponent<BoxCollider2D>();
            portalColl.offset = new Vector2(portalColl.offset.x, -.3f);

            //particle                                                 //now to pick materials
            portal.material = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalItselfMaterials()[(int)portalMaterialType];
            portal.GetComponentInChildren<ParticleSystemRenderer>().trailMaterial = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetPortalTrailMaterials()[(int)portalMaterialType];

            Rigidbody2D rod = portal.transform.parent.GetComponent<Rigidbody2D>();
            if (rod == null)
                rod = portal.transform.parent.gameObject.AddComponent<Rigidbody2D>();
            rod.bodyType = RigidbodyType2D.Static;
            rod.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            left.transform.SetZ(portalBordersZPos);
            right.transform.SetZ(portalBordersZPos);
            center.transform.SetZ(portalBordersZPos);
            bck.transform.SetZ(portalBordersZPos);
            portal.transform.SetZ(portalzPos);

            portalHolder.gameObject.AddComponent<ShrinkOnDeath>();

            left.tag = "IL";
            right.tag = "IL";
            center.tag = "IL";
            bck.tag = "IL";
            IgnoreLight();
        }

        void IgnoreLight()
        {

            portal.tag = "IL";
            leftBorder.tag = "IL";
            rightBorder.tag = "IL";
            backBorder.tag = "IL";
            if (rotator != null)
                rotator.tag = "IL";
        }
    }

    /*
     * 0 = portal1
     * 1 = portal2
     * 2 = portal3
     */
    [System.Serializable]
    public enum PortalMatType { Portal1 = 0, Portal2 = 1, Portal3 = 2, }

    private void Awake()
    {
        if (Application.isPlaying)
        {

            portal1.portalHolder.tag = "IL";
            portal2.portalHolder.tag = "IL";
        }
    }

    void Start()
    {
        if (Application.isPlaying)
        {
            portal1.PostPlaySetup(portalWidth, rotatorExtraSize, backBorderThickness, sideBorderThickness, portalsSidesSizeDiff, portalMatType);
            portal2.PostPlaySetup(portalWidth, rotatorExtraSize, backBorderThickness, sideBorderThickness, portalsSidesSizeDiff, portalMatType);
            // Disabling stops this frame's Update before the delayed Destroy, so the edit-time
            // layout never runs over the runtime sprites.
            enabled = false;
            Destroy(this);
        }
    }

    private void Update()
    {
        // Both portals get the same fixed border color every editor frame.
        portal1.UpdateColor(new Color(ColorConversion.Red(29), ColorConversion.Green(15), ColorConversion.Blue(189), 1f));
        portal2.UpdateColor(new Color(ColorConversion.Red(29), ColorConversion.Green(15), ColorConversion.Blue(189), 1f));

        portal1.SetSize(portalWidth, rotatorExtraSize, backBorderThickness, sideBorderThickness, portalsSidesSizeDiff);
        portal2.SetSize(portalWidth, rotatorExtraSize, backBorderThickness, sideBorderThickness, portalsSidesSizeDiff);
    }
}
