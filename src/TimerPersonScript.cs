/*
 * Counts down to a bunny drop, showing the remaining time in a child Text, then spawns
 * numberOfBunniesToSpawn bunnies at y 12 above its x position. With repeat set it reschedules
 * every timeForCall seconds; otherwise it destroys itself, or the GenericMovement object carrying
 * it, a second after the drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerPersonScript : MonoBehaviour
{
    Text text;
    
    public bool repeat;
    [Header("Can be used as an offset for the first call")]
    public float realTimeToCall;
    
    public float timeForCall = 30;
    
    public int numberOfBunniesToSpawn = 100;

    void Awake()
    {
        text = GetComponentInChildren<Text>();
    }


    // Start is called before the first frame update
    void Start()
    {
        // Example: offset 5, timeForCall 30, start at fixedTime 2: the first drop comes at 37.
        realTimeToCall += Time.fixedTime + timeForCall;

        if (!repeat)
        {
            GenericMovement gen = GetComponentInParent<GenericMovement>();
            if (gen)
            {
                Destroy(gen.gameObject,realTimeToCall-Time.fixedTime+1);    
            }
            else
            {
                Destroy(gameObject,realTimeToCall-Time.fixedTime+1);    
            }
        }
        UpdateTimer();
    }

    void FixedUpdate()
    {
        if (Time.fixedTime > realTimeToCall)
        {
            // Marker value that stops further drops and text updates unless repeat reschedules
            // below.
            realTimeToCall = 999999;
            
            Vector2 startPoint = new Vector2(transform.position.x, 12);
            for (int i = 0; i < numberOfBunniesToSpawn; i++)
            {
                BunnyManager.SetRandomRace();
                // Each bunny gets a fresh random race and age and starts within 0.5 of the point.
                BunnyManager.SpawnNew(startPoint+Random.insideUnitCircle*0.5f,BunnyManager.GetRandomAge());
            }
            
            if (repeat)
            {
                realTimeToCall = Time.fixedTime + timeForCall;
                UpdateTimer();
            }
        }else if (realTimeToCall != 999999)
        {
            UpdateTimer();
        }
    }

    private void UpdateTimer()
    {
        text.text = SetTextMeshToGameTime.TimeToDate(realTimeToCall-Time.fixedTime, true);
    }
}
