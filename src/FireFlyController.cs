/*
 * Creates and steers two swarms of fireflies that mark each player's current end-screen choice.
 * Intialize builds ten clones per swarm once per controller instance, and each clone follows its
 * selector object. EnableFireFlies widens the orbit and removes any WhiteFlies component. Awake
 * clears both arrays and asks the screen manager to initialise, so the flies are created whether
 * the controller or the manager wakes first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static NetworkingUI;

public class FireFlyController : MonoBehaviour
{
    public static FireFlyController instance;

    public const int numberOfFliesPerPlayer = 10;
    public GameObject playerFireFly;
    public GameObject enemyFireFly;

    [HideInInspector]
    public FireFlyScript[] playerFireFlies;
    [HideInInspector]
    public FireFlyScript[] enemyFireFlies;

    public static void Intialize(GameObject playerSelector, GameObject enemySelector)
    {
        if (instance != null)
        {
            // This null check turns every call after the first into a no-op, including the one
            // made on each decision.
            if (instance.playerFireFlies == null)
            {
                instance.playerFireFlies = CreateFireFlies(instance.playerFireFly, playerSelector);
                instance.enemyFireFlies = CreateFireFlies(instance.enemyFireFly, enemySelector);
            }
        }
    }

    public static void EnablePlayerFireFlies()
    {
        if (instance != null)
        {
            EnableFireFlies(instance.playerFireFlies);
        }
    }

    public static void EnableEnemyFireFlies()
    {
        if (instance != null)
        {
            EnableFireFlies(instance.enemyFireFlies);
        }
    }

    void Awake()
    {
        instance = this;
        playerFireFlies = null;
        enemyFireFlies = null;
        if (FinalMultiplayerScreenManager.instance)
        {
            FinalMultiplayerScreenManager.instance.PreAnyDecision();
        }
    }

    public static FireFlyScript[] CreateFireFlies(GameObject basedOn, GameObject selector)
    {
        // The template is hidden so that only the clones show; each clone is activated on its own
        // below.
        basedOn.gameObject.SetActive(false);
        FireFlyScript[] firflyScripts = new FireFlyScript[numberOfFliesPerPlayer];
        for (int i = 0; i < numberOfFliesPerPlayer; i++)
        {
            GameObject firefly = Instantiate(basedOn, basedOn.transform.parent);
            firflyScripts[i] = firefly.AddComponent<FireFlyScript>();
            // Scatters each clone up to 10 units from the template's local position.
            firflyScripts[i].transform.SetLocalXY(firflyScripts[i].transform.localPosition + (Vector3)UnityEngine.Random.insideUnitCircle * 10);
            firflyScripts[i].gameObject.SetActive(true);
            firflyScripts[i].targetGo = selector;
            firflyScripts[i].enabled = true;
            // Spaces the flies evenly along the path: with ten flies the offsets are 0, 0.1, …
            // 0.9.
            firflyScripts[i].offset = i / (float)numberOfFliesPerPlayer;
        }
        return firflyScripts;
    }

    public static void EnableFireFlies(FireFlyScript[] fireFlies)
    {
        for (int i = 0; i < fireFlies.Length; i++)
        {
            fireFlies[i].enabled = true;

            fireFlies[i].width = 5.4f;
            fireFlies[i].height = 2;

            WhiteFlies wf = fireFlies[i].GetComponent<WhiteFlies>();
            if (wf)
            {
                Destroy(wf);
            }
        }
    }

    public class FireFlyScript : MonoBehaviour
    {
        public SpriteRenderer spriteRend;

        public GameObject targetGo;
        [HideInInspector]
        public float width = 3;
        [HideInInspector]
        public float height = 3;

        public float offset;

        void Update()
        {
            // Unscaled time keeps the flies moving when timeScale is zero; the offset grows by 0.4
            // per real second.
            offset += Time.unscaledDeltaTime * 0.4f;

            Vector2 pos = targetGo.transform.position;

            // The rect is centred on the target. For example, width 5.4 and height 2 around (0,0)
            // span x from -2.7 to 2.7 and y from -1 to 1.
            Rect rect = Rect.MinMaxRect(pos.x - width / 2, pos.y - height / 2, pos.x + width / 2, pos.y + height / 2);

            Vector2 targetPos = GameMath.NormalizedPositionAround(rect, offset);

            // Moves a fraction of the remaining distance each frame; at 60 fps that is about 10
            // percent, which gives eased following.
            transform.SetXY(Vector2.Lerp(transform.position, targetPos, Time.unscaledDeltaTime * 6));
        }
    }

    void Update()
    {

    }
}
