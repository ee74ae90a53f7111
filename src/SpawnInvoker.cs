/*
 * Fires one bunny wave after a countdown, and each bunny death shortens the countdown. Once it has
 * expired and the population is under the cap, it calls RandomBunnySpawn, plays the laugh clip and
 * removes itself.
 */
using UnityEngine;

public class SpawnInvoker : MonoBehaviour
{
    [SerializeField] public float secondsToSpawn = 120;
    [SerializeField] public float secondsDecreasePerBunnyDeath = 1;
    [SerializeField] public int maxNumberOfBunnies = 120;
    [HideInInspector] public float timeForSpawn = 0;
    public static AudioClip laugh;

    void Awake()
    {
        if (laugh == null)
        {
            laugh = Resources.Load<AudioClip>("AudioFiles/cinematicintrogarravel/W11");
        }
    }

    void Start()
    {
        timeForSpawn = Time.time + secondsToSpawn;
        PlayerScript.onBunnyChange.AddListener(BunnyChange);
    }

    private void BunnyChange(bool newBunny)
    {
        if (newBunny == false)
        {
            // Each death brings the deadline forward by secondsDecreasePerBunnyDeath. For example,
            // 120 s with 30 deaths at 1 s fires at 90 s.
            timeForSpawn -= secondsDecreasePerBunnyDeath;
        }
    }

    void FixedUpdate()
    {
        if (Time.time > timeForSpawn && BunnyManager.numberOfBunnies < maxNumberOfBunnies)
        {
            var bunnySpawner = GetComponent<RandomBunnySpawn>();
            bunnySpawner.SpawnBunnies();

            AudioSource.PlayClipAtPoint(laugh, Camera.main.transform.position, AudioPlayer.mute ? 0 : 1);

            // Removing the component ends the checks, so the wave fires once.
            Destroy(this);
        }
    }
}
