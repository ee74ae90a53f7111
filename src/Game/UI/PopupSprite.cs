using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// A coin sprite that pops out at a point, moves by its velocity while rising, fades and then
    /// destroys itself. Purely visual: the gold itself is paid by the caller.
    /// </summary>
    public class PopupSprite : MonoBehaviour
    {
        public const float lifeTime = 1f;
        public const float riseSpeed = 1.5f;
        public const string coinSpritePath = "Sprites/UI/Coin";

        public static Sprite coinSprite;

        [HideInInspector]
        public SpriteRenderer spriteRend;
        [HideInInspector]
        public Vector3 velocity;
        [HideInInspector]
        public float timePassed;

        public static void SpawnCoinAtPoint(Vector3 point, Vector3 velocity = default(Vector3))
        {
            if (coinSprite == null)
            {
                coinSprite = Resources.Load<Sprite>(coinSpritePath);
            }

            GameObject coin = new GameObject("Coin");
            coin.transform.position = point;

            SpriteRenderer rend = coin.AddComponent<SpriteRenderer>();
            rend.sprite = coinSprite;

            PopupSprite popup = coin.AddComponent<PopupSprite>();
            popup.spriteRend = rend;
            popup.velocity = velocity + Vector3.up * riseSpeed;
        }

        void Update()
        {
            timePassed += Time.deltaTime;
            transform.position += velocity * Time.deltaTime;

            Color col = spriteRend.color;
            col.a = 1 - Mathf.Clamp01(timePassed / lifeTime);
            spriteRend.color = col;

            if (timePassed >= lifeTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
