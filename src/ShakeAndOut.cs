using UnityEngine;

public class ShakeAndOut : MonoBehaviour
{
    public float timeForShakeStart=0;
    public float timeForLeave;

    public const float shakeLength=2;
    public const float shootVel=45;
    public const float maxTimeBeforeShake=1;
    public const float shakeMagnitude = 6;

    [HideInInspector]
    public Rigidbody2D rigidBod;
    // Start is called before the first frame update
    void Start()
    {
        rigidBod=GetComponent<Rigidbody2D>();

        // A random delay of up to 1 s, so the objects don't start shaking together.
        float randomDelay = Random.value * maxTimeBeforeShake;
        timeForShakeStart = Time.fixedTime + randomDelay;
        timeForLeave = Time.fixedTime + randomDelay + shakeLength;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if(timeForShakeStart<Time.fixedTime)//do when shake starts
        {
            if(timeForLeave<Time.fixedTime)//When shaker reaches the end
            {
                // Destroy runs at the end of the frame, so the launch below still happens.
                Destroy(this);

                // Shoots mostly upwards at 45 units per second.
                rigidBod.velocity = new Vector2(Random.Range(-0.2f, 0.2f), 1).normalized*shootVel;
                rigidBod.gravityScale = 1;
            }else //Do while it is shaking
            {
                // The collider is switched off and gravity cleared so the shaking jitters in
                // place.
                GetComponent<Collider2D>().enabled=false;
                rigidBod.gravityScale = 0;
                rigidBod.velocity = Vector2.zero;
                rigidBod.position+=Random.insideUnitCircle*shakeMagnitude*Time.deltaTime;
            }
        }
    }
}
