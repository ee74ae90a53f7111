/*
 * A drag handle that turns a linked structure. Clicked starts a hold only when the click lands
 * farther than a minimum distance from the handle center; while held, Update follows the structure
 * and turns toward the mouse's angle relative to the click. Every frame the handle's z angle is
 * copied onto the structure's static Rigidbody2D, and OnRelease or UnSelected ends the hold and
 * restores the color.
 */
using UnityEngine;

public class StructureRotator : BasicButton
{

    public const float aboveGroundZPos = 5 * .01f;
    public const float underGroundZPos = -1 * .001f;
    public const float maxRotSpeed = 400f;



    [HideInInspector]
    public bool held;
    [HideInInspector]
    public float originalRotaiton;
    [HideInInspector]
    public CircleCollider2D circleColl;

    [SerializeField]
    public Transform structure;
    public Color selectedColor;


    Color unselectedColor;
    Material mat;
    Rigidbody2D structureRigidBod;

    float minDistanceToRegisterClick;
    float zPos;

    public override void Awake()
    {
        base.Awake();

        held = false;
        mat = GetComponent<MeshRenderer>().material;
        // Inner no-grab radius from the material's _Near value less 0.18, multiplied by the x
        // scale in Start.
        minDistanceToRegisterClick = (mat.GetFloat("_Near") - .18f);

        unselectedColor = mat.color;

        transform.SetZRot(structure.transform.eulerAngles.z);
        transform.SetZ(zPos);

        gameObject.tag = "IL";
        circleColl = GetComponent<CircleCollider2D>();
        // Dividing by the scale widens the collider by 0.5 world units at any scale.
        circleColl.radius += .5f / transform.localScale.x;
    }

    private void Start()
    {
        structureRigidBod = structure.GetComponent<Rigidbody2D>();
        if (!structureRigidBod)
            structureRigidBod = structure.gameObject.AddComponent<Rigidbody2D>();

        structureRigidBod.gravityScale = 0f;
        structureRigidBod.bodyType = RigidbodyType2D.Static;

        minDistanceToRegisterClick *= transform.localScale.x;

        zPos = aboveGroundZPos;
        // Handles below the ground line sit at a different depth than those above it.
        if (GroundSpriteCreator.groundYPosition > transform.position.y)
        {
            zPos = underGroundZPos;
        }
        transform.SetZ(zPos);
    }

    private void Update()
    {

        if (held)
        {
            transform.SetXY(structure.transform.position);

            // Mouse angle change since the click, negated and added to the rotation recorded then;
            // the turn toward it is capped at 400 degrees per second.
            float angleFromClick = -GameMath.SignedAngleBetween(clickOffset, UnitControl.mousePos - (Vector2)transform.position);

            float angleToRotateTo = angleFromClick + originalRotaiton;

            transform.eulerAngles = new Vector3(0f, 0f, Mathf.MoveTowardsAngle(structure.transform.eulerAngles.z, angleToRotateTo, maxRotSpeed * Time.deltaTime));
        }

        // Runs even when not held, so the structure always takes the handle's angle.
        structureRigidBod.rotation = this.transform.eulerAngles.z;
    }



    public override void Clicked()
    {
        base.Clicked();

        Vector2 mouse = UnitControl.mousePos;
        originalRotaiton = transform.eulerAngles.z;
        clickOffset = mouse - (Vector2)transform.position;

        if (clickOffset.magnitude > minDistanceToRegisterClick)
        {
            held = true;
            mat.color = selectedColor;
        }
    }


    public override void OnRelease()
    {
        // Unity's null check catches a destroyed handle that still receives a release.
        if (this == null)
            return;

        base.OnRelease();
        held = false;
        mat.color = unselectedColor;
    }

    public override void UnSelected()
    {
        OnRelease();
    }

}
