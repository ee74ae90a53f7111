/*
 * At start, places this farmer object and its farm on opposite sides of the original spawn point,
 * both within half of farmToHouseDistance, and draws that span as a red line under the base green
 * one.
 */
using UnityEngine;

namespace Game.AI
{
    public class FarmBaseObject : BaseObject
    {
        public Farm farm;
        public float farmToHouseDistance = 10;

        public void Start()
        {
            var farmerSprite = GetComponent<SpriteRenderer>();
            var farmHouseXSize = farmerSprite.bounds.size.x;
            float halfDistance = farmToHouseDistance / 2;

            bool isFarmerLeft = Random.value > 0.5f;
            // The farmer's offset lies between one sprite width and half the span minus a width.
            // For example, a span of 10 and a width of 1 gives 1 to 4 units, with the sign set by
            // the coin flip.
            float farmerMove = (isFarmerLeft ? 1 : -1) * Random.Range(farmHouseXSize, halfDistance - farmHouseXSize);
            float farmMove = (isFarmerLeft ? -1 : 1) * Random.Range(farm.farmExtents, halfDistance - farm.farmExtents);

            Vector3 currPos = transform.position;
            Vector3 newPos = currPos;
            newPos.x += farmerMove;
            transform.position = newPos;

            var farmPos = farm.transform.position;
            // The farm centre uses the position from before the farmer moved, so the two offsets
            // point in opposite directions from the same spot.
            farm.centerXPosition = currPos.x + farmMove;
        }

        public override void OnDrawGizmos()
        {
            base.OnDrawGizmos();

            Vector3 scanTop = transform.position + Vector3.up * 1;
            Vector3 scanVec = Vector3.right * farmToHouseDistance / 2;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(scanTop + scanVec, scanTop - scanVec);
        }
    }
}
