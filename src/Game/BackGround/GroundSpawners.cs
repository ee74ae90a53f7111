/*
 * An editor-only generator that runs when updateGround is set. It replaces all children with a
 * grid of ground blocks, numberOfBlocks wide and groundDepth deep, and picks sprites from a
 * sequence seeded by seed, so the same seed rebuilds the same ground. It then fits the
 * BoxCollider2D over the top row and clears the flag so the rebuild runs once.
 */
using UnityEngine;

namespace Game.BackGround
{
    [ExecuteInEditMode, RequireComponent(typeof(BoxCollider2D))]
    public partial class GroundSpawners : MonoBehaviour
    {
        [SerializeField] public int seed = 3053;
        [SerializeField] public int numberOfBlocks = 50;
        [SerializeField] public int groundDepth = 4;
        [SerializeField] public GameObject groundPrefab;
        [SerializeField] public Sprite[] groundSprites;
        [SerializeField] public bool updateGround =  false;
        [SerializeField] public Vector2 blockDimensions;
        [HideInInspector] public BoxCollider2D box;

        public GroundSpawners()
        {
            blockDimensions = new Vector2(0.625f, 0.625f);
        }

        private void Update ()
        {
            if(Application.isPlaying || groundPrefab == null || !updateGround)
            {
                return;
            }

            int childCount = transform.childCount;
            for (int i = childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }

            // The global Random state is saved here and restored at the end, so seeding for this
            // build doesn't change the sequence other code draws from.
            Random.State state = Random.state;

            Random.InitState(seed);
            for (int i = 0; i < numberOfBlocks; i++)
            {
                // j runs 0, -1, -2 and so on, so rows go downward from this object's y. A depth of
                // 4 gives rows at 0 to -3 block heights.
                for (int j = 0; j > -groundDepth; j--)
                {

                    // An index is drawn for every block even when no sprite gets applied, which
                    // keeps each block's pick tied to its place in the sequence.
                    int maxRangeForList = Random.Range(0, groundSprites.Length);

                    Vector3 pos = transform.position;
                    pos.x += blockDimensions.x * i;
                    pos.y += blockDimensions.y * j;
                    // Each row down adds 0.001 to z, which separates overlapping rows in depth.
                    pos.z += -0.001f * (j); // drawing order...


                    var tempGround = Instantiate(groundPrefab, pos, Quaternion.identity);
                    tempGround.transform.SetParent(transform);

                    if(groundSprites.Length > 0 && groundSprites[maxRangeForList] != null)
                    {
                        tempGround.GetComponent<SpriteRenderer>().sprite = groundSprites[maxRangeForList];
                    }
                }
            }



            var box = GetComponent<BoxCollider2D>();
            box.size = new Vector2(blockDimensions.x * numberOfBlocks, blockDimensions.y);
            // Block centres run from 0 to (n-1)·w from the pivot, so the collider centre is n·w/2
            // - w/2. For example, 50 blocks of 0.625 give 15.3125.
            box.offset = new Vector2((blockDimensions.x / 2) * numberOfBlocks - (blockDimensions.x / 2), 0);

            Random.state = state;

            updateGround = false;
        }
    }
}
