/*
 * Wheat grows from Low to Medium to Full by age, measured from birthTime. Only Full wheat is
 * eatable and has its trigger collider enabled. Eating drains currentResource, and a bite that
 * empties it resets birthTime and drops the wheat back to Low. Every state assignment swaps the
 * sprite and re-seats the wheat on its parent's height.
 */
using UnityEngine;

public class WheatInstance : EatableObject
{
    public enum WheatState { Low, Medium, Full };


    [SerializeField]
    public float mediumTime = 10.0f;
    [SerializeField]
    public float fullTime = 25.0f;

    [SerializeField]
    public float maxResources = 5.0f;

    [HideInInspector]
    public SpriteRenderer rend;

    public float currentResource;
    [HideInInspector]
    public WheatState _state;

    [HideInInspector]
    public float birthTime;
    [HideInInspector]
        public Collider2D coll;

    /// <summary>
    /// Age is in fixed time since birthTime, which Eat resets.
    /// </summary>
    public float age
    {
        get { return Time.fixedTime - birthTime; }
    }

    public WheatState state
    {
        get
        {
            return _state;
        }
        set
        {
            if (rend != null)
            {
                if (value == WheatState.Low)
                {
                    // Random.Range with integers excludes the upper bound, so this picks variant 1
                    // or 2.
                    rend.sprite = Resources.Load<Sprite>("Sprites/Farm-Farmer/Wheat/Wheat_low_" + Random.Range(1, 3));
                    coll.enabled = false;
                }
                else if (value == WheatState.Medium)
                {
                    rend.sprite = Resources.Load<Sprite>("Sprites/Farm-Farmer/Wheat/Wheat_mid");
                    coll.enabled = false;
                }
                else
                {
                    rend.sprite = Resources.Load<Sprite>("Sprites/Farm-Farmer/Wheat/Wheat_Full");
                    coll.enabled = true;
                    // Every assignment of Full refills the resource, including the one in Awake.
                    currentResource = maxResources;
                }
            }

            Vector3 tempPos = transform.position;

            // Sets the center half the sprite's height above the parent, so the base sits on the
            // parent's y.
            tempPos.y = transform.parent.transform.position.y + rend.bounds.extents.y;

            transform.position = tempPos;


            _state = value;
        }
    }

    /// <summary>
    /// Returns how much has been eaten from a full stock.
    /// </summary>
    public override float DamagedSineStart()
    {
        return maxResources - currentResource;
    }
    // Use this for initialization
    public virtual void Awake()
    {
        birthTime = Time.fixedTime;
        rend = GetComponent<SpriteRenderer>();
        coll = GetComponent<Collider2D>();
        coll.isTrigger = true;

        state = WheatState.Full;
    }

    /// <summary>
    /// Advances at most one stage per tick. With the defaults, regrown wheat reaches Medium 10
    /// seconds and Full 25 seconds after the bite.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (state == WheatState.Low)
        {
            if (age > mediumTime)
                state = WheatState.Medium;
        }
        else if (state == WheatState.Medium)
        {
            if (age > fullTime)
                state = WheatState.Full;
        }
    }

    public override float Eat(float amount)
    {
        // A bite equal to or larger than what is left returns the remainder and restarts growth;
        // with 2 left, a bite of 3 returns 2.
        if (currentResource <= amount)
        {
            float retVal = currentResource;
            birthTime = Time.fixedTime;
            currentResource = 0.0f;
            state = WheatState.Low;

            return retVal;
        }

        currentResource -= amount;
        return amount;
    }

    public override Color color()
    {
        return new Color(0.91764705882352941176470588235294f, 0.78823529411764705882352941176471f, 0.29803921568627450980392156862745f);
    }
    

    public override float NormalisedHealth()
    {
        // Fraction of the stock left, from 0 to 1.
        return currentResource / maxResources;
    }

    public override bool Eatable()
    {
        return state == WheatState.Full;
    }
}
