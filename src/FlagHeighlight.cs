/*
 * Shows one highlight sprite at ground level under a chosen flag. SetupFlag moves the shared
 * instance under the flag and records the flag's x. Update then pulses the alpha along alphaCurve
 * while the flag stays at that x, fades it out once the flag has moved, and hides it when no flag
 * is set. Awake must run before SetupFlag, because Awake assigns the static instance.
 */
using UnityEngine;

public class FlagHeighlight : MonoBehaviour 
{
    public static FlagHeighlight instance;

    [HideInInspector]
    public SpriteRenderer spriteRend;
    [HideInInspector]
    public DropScript soldierFlag;
    [HideInInspector]
    public float normalAlong;
    float startX;

    [SerializeField]
    public AnimationCurve alphaCurve;
    [SerializeField]
    public float normalizedMovement;
    [SerializeField]
    public GameObject arrow;


    public static void SetupFlag(DropScript flag)
    {
        instance.soldierFlag = flag;
        Vector3 pos = flag.transform.position;
        pos.y = GroundSpriteCreator.groundYPosition;
        instance.transform.position = pos;
        instance.startX = flag.transform.position.x;
    }
    
    void Awake()
    {
        instance = this;
        spriteRend = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (soldierFlag == null)
        {
            arrow.SetActive(false);
            Color renColor = spriteRend.color;
            renColor.a = 0;
            spriteRend.color = renColor;
        }
        else if (startX != soldierFlag.transform.position.x)
        {
            arrow.SetActive(false);
            Color renColor = spriteRend.color;
            renColor.a = Mathf.MoveTowards(renColor.a, 0, Mathf.Abs(normalizedMovement) * 3);
            spriteRend.color = renColor;
        }
        else
        {
            // The arrow is shown only while the flag sits below y = -2.
            arrow.SetActive(soldierFlag.transform.position.y < -2f);
            Color renColor = spriteRend.color;
            normalAlong += normalizedMovement * Time.deltaTime;
            
            // This makes the value ping-pong between 0 and 1. For example, normalAlong 0.98 plus a
            // step of 0.05 is clamped to 1 and the speed turns negative, so the following frames
            // walk back toward 0.
            if(normalAlong >= 1)
            {
                normalizedMovement = -Mathf.Abs(normalizedMovement);
                normalAlong = 1;
            }
            else if (normalAlong <= 0)
            {
                normalizedMovement = Mathf.Abs(normalizedMovement);
                normalAlong = 0;
            }
            renColor.a = alphaCurve.Evaluate(normalAlong);
            spriteRend.color = renColor;
        }
    }
}
