/*
 * An editor-only tool that rebuilds a row of cloud sprites as children when updateClouds is
 * ticked. Each cloud carries a CloudMovement with the set speed and no random range. Clouds are
 * laid from this object's x to the right, overlapping by xOffset, and every second one is
 * mirrored.
 */
using UnityEngine;

namespace Game.BackGround
{
    [ExecuteInEditMode]
    public class BGCloudSpawner : MonoBehaviour
    {
        [SerializeField] public int numberOfClouds;
        [SerializeField] public bool updateClouds;
        [SerializeField] public float bgCloudSpeed;
        [SerializeField] public Sprite cloudSprite;
        [SerializeField] public float xOffset;

        public void Update()
        {
            if (Application.isPlaying)
            {
                return;
            }

            if (updateClouds)
            {
                updateClouds = false;
                int childCount = transform.childCount;

                // Children are destroyed from the last index down, so removing one doesn't shift
                // the indices still to visit.
                for (int i = childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(transform.GetChild(i).gameObject);
                }



                float currentX = 0;
                Vector3 scale = new Vector3(1, 1, 1);

                for (int i = 0; i < numberOfClouds; i++)
                {
                    var newCloudObj = new GameObject("NewCloud");

                    newCloudObj.transform.SetParent(transform);

                    var newCloudSpriteRenderer = newCloudObj.AddComponent<SpriteRenderer>();
                    newCloudSpriteRenderer.sprite = cloudSprite;

                    var newCloudMove = newCloudObj.AddComponent<CloudMovement>();
                    newCloudMove.speed = bgCloudSpeed;
                    newCloudMove.randomRange = 0;


                    Vector3 newCloudObjPos = transform.position;

                    newCloudObjPos.x = currentX + transform.position.x;
                    // The half width is added so that, with a centred pivot, each cloud's left
                    // edge lands on currentX rather than its middle.
                    newCloudObjPos.x += cloudSprite.bounds.extents.x;

                    newCloudObj.transform.position = newCloudObjPos;
                    newCloudObj.transform.localScale = scale;



                    // Advances by the rendered width minus xOffset, so a positive xOffset makes
                    // neighbours overlap. A width of 4 with an offset of 0.5 steps 3.5 units.
                    currentX += newCloudSpriteRenderer.bounds.size.x - xOffset;



                    // Alternating the sign of scale.x mirrors every second cloud horizontally.
                    scale.x = -scale.x;
                }
            }
        }
    }
}
