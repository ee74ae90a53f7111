/*
 * Creates a short-lived icon that floats upward and fades. CreateUpgradeInfoBubble builds it in
 * code with the icon for a benefit type. Update raises it 2 units per second while alpha falls 1
 * per second from 2, and destroys it once alpha goes below zero, about two seconds later.
 */
using UnityEngine;

namespace Game.AI.Upgrades
{
    public class UpgradeInfoBubble : MonoBehaviour
    {
        public SpriteRenderer spriteRend;
        float alpha;

        public static UpgradeInfoBubble CreateUpgradeInfoBubble(UpgradeBenefitType benefitType, Vector2 pos)
        {
            // AddComponent runs Awake at once, before spriteRend is assigned, so Awake must not
            // touch the renderer.
            var infobubble = new GameObject(string.Empty).AddComponent<UpgradeInfoBubble>();
            infobubble.spriteRend = infobubble.gameObject.AddComponent<SpriteRenderer>();
            infobubble.spriteRend.sprite = STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetUpgradeIcon(benefitType);
            infobubble.transform.SetXY(pos);
            infobubble.transform.SetZ(-5);

            return infobubble;
        }

        void Awake()
        {
            alpha = 2;
        }
        void Update()
        {
            alpha -= Time.deltaTime;
            spriteRend.SetAlpha(alpha);
            transform.position += Vector3.up * Time.deltaTime * 2f;
            if (alpha < 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
