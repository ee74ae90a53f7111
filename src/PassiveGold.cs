/*
 * Awards one gold coin each time a fixed interval of game time passes. The interval is 1 /
 * moneyPerSecond; the default 0.3333 gives about 3 s.
 */
using UnityEngine;

public class PassiveGold : MonoBehaviour {

    float timeForNextCoin;

    public float moneyPerSecond = 0.3333f;//1 coin every 3 seconds

    public Vector3 offset = new Vector3(-1.11f, 0.81f, 0f);

    void Awake() {
        ResetCoinTime();
    }

    // Update is called once per frame
    void Update() {

        // Uses fixedTime, so the timer stops while time is frozen. At most one coin is paid per
        // frame, however far the clock has advanced.
        if (Time.fixedTime > timeForNextCoin) {
            PlayerScript.GetGold(1);
            ResetCoinTime();
        }
    }

    void ResetCoinTime() {
        // A moneyPerSecond of zero makes the float division infinite, so no coin is ever paid.
        timeForNextCoin = Time.fixedTime + 1/ moneyPerSecond;
    }

    void OnDrawGizmosSelected() {

        Gizmos.color = Color.yellow;
        // offset is only used to draw this editor marker.
        Gizmos.DrawWireSphere(transform.position + offset, 0.4f);
    }
}
