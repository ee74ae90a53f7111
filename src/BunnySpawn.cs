/*
 * Once the attached one-time animation passes frame 2, calls BunnyManager.SetRandomRace, then
 * SpawnNew here with GetRandomAge.
 */
using Game.Animation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BunnySpawn : MonoBehaviour {

    public OneTimeAnimation oneTimeAnim;

    void Awake() {
        oneTimeAnim = GetComponent<OneTimeAnimation>();
    }

    private void Update()
    {
        if (oneTimeAnim.currentFrame > 2)
        {
            BunnyManager.SetRandomRace();
            BunnyManager.SpawnNew(transform.position, BunnyManager.GetRandomAge());
            // Disabling stops Update, so each spawner fires once.
            enabled = false;
        }
    }
}
