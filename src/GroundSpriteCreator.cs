/*
 * Builds the ground at runtime as textured quads with colliders, leaving holes wherever gaps were
 * registered. Awake picks the shared instance, snaps the object to the default ground height and
 * hooks level-end and level-change callbacks that clear gaps. Start runs LateStart, which waits
 * one frame end, then tiles randomly chosen ground sprites into an atlas using a seeded generator.
 * It then splits a fixed world range around the gaps and creates one quad, collider and
 * BirdStandingArea for each segment before firing onPostGroundSetup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundSpriteCreator : MonoBehaviour
{
    /// <summary>
    /// Gap ranges cut out of the ground; only gaps added before LateStart reads them produce holes,
    /// and OnLevelEnd empties them.
    /// </summary>
    public List<Bound1D> splitBounds;

    public GameObject[] groundPieces;
    public static GameObject groundObject;
    public static GroundSpriteCreator instance;

    public static List<GroundSpriteCreator> instances;

    [SerializeField] public int numberOfBlocksPerChunck = 50;

    [SerializeField] public int chunkDepth = 4;

    private SpriteRenderer spriteRend;

    /// <summary>
    /// Tile size comes from the first sprite, so groundSprites needs at least one entry before
    /// these are read.
    /// </summary>
    public int groundSpriteX => groundSprites[0].texture.width;
    public int groundSpriteY => groundSprites[0].texture.height;

    public const float groundYPosition = -4.422376f; // constant for defaults
    public const float groundZPosition = 0f;
    public const float groundCollOffset = 0.0625f;


    [SerializeField] public int numberOfChunks = 1;

    [SerializeField] public float groundppu = 16;

    [SerializeField] public List<Sprite> groundSprites;

    /// <summary>
    /// Awake replaces this with a new event, so listeners must be added after Awake to receive the
    /// post-setup call.
    /// </summary>
    [HideInInspector] public UnityEngine.Events.UnityEvent onPostGroundSetup;

    private void Awake()
    {

        // A duplicate being destroyed returns before joining instances or subscribing to level
        // events.
        if (instance) {
            if (destroyOfAnotherGroundExists) { DestroyImmediate(gameObject); return; }
        } else {
            instance = this;
        }

        tag = "IL";

        if (instances == null) instances = new List<GroundSpriteCreator>();
        instances.Add(this);

        if (splitBounds == null) splitBounds = new List<Bound1D>();
        if (!instance) { instance = this; }
        groundObject = gameObject;

        transform.SetY(groundYPosition);
        transform.SetZ(0);

        PlayerScript.AddOnLevelEnd(OnLevelEnd);
        LevelLoader.AddOnLevelChange(OnLevelEnd);

        gameObject.AddComponent<TextureDayColoring>();

        onPostGroundSetup = new UnityEngine.Events.UnityEvent();
    }

    public static GroundSpriteCreator GetInstance()
    {
        if (!instance) {
            instance = FindObjectOfType<GroundSpriteCreator>();
            Debug.Log(instance);
        }
        return instance;
    }

    /// <summary>
    /// Takes the nearest GroundSpriteCreator up the parent chain, inactive ones included, and falls
    /// back to the static instance when none is found.
    /// </summary>
    public static GroundSpriteCreator GetBelongingGround(Transform requestingObject)
    {
        GroundSpriteCreator g = requestingObject.GetComponentInParent<GroundSpriteCreator>(true);
        if (!g) {
            g = instance;
        }
        return g;
    }

    public void AddGap(Bound1D bound)
    {
        if (splitBounds == null) { splitBounds = new List<Bound1D>(); }

        splitBounds.Add(bound);
    }

    /// <summary>
    /// Clears gaps on every registered instance; instances is only created in Awake.
    /// </summary>
    public static void OnLevelEnd()
    {
        for (int i = 0; i < instances.Count; i++) {
            instances[i].splitBounds.Clear();
        }
    }

    [SerializeField] public PhysicsMaterial2D groundPhysicsMaterial;
    [SerializeField] public Material overrideMat;
    [SerializeField] public bool destroyOfAnotherGroundExists = true;

    [SerializeField] public int yOffset;
    public int seed;

    IEnumerator LateStart()
    {
        // Waiting until the end of the frame lets AddGap calls made in other components' Start run
        // before the gaps are read.
        yield return new WaitForEndOfFrame();

        Bound1D overallBound;
        if (CameraScript.instance) {
            overallBound = BackgroundManager.overideBound;
        } else {
            overallBound.min = -100;
            overallBound.max = 100;
        }

        // These assignments replace whichever range was chosen above, so the split always covers
        // -5000 to 5000.
        overallBound.min = -5000;
        overallBound.max = 5000;

        // Reseeding gives the same tile pattern for the same seed, and restoring the saved state
        // afterwards leaves other Random users unaffected.
        var prevRandom = Random.state;
        Random.InitState(seed);

        // With 50 blocks of 16-pixel sprites the atlas is 800 pixels wide.
        Texture2D groundAtlas = new Texture2D(groundSpriteX * numberOfBlocksPerChunck, groundSpriteY);

        groundAtlas.filterMode = FilterMode.Point;
        groundAtlas.wrapMode = TextureWrapMode.Repeat;

        for (int x = 0; x < numberOfBlocksPerChunck; x++) {
            for (int y = 0; y < chunkDepth; y++) {
                var r = Random.Range(0, groundSprites.Count);
                var tex = groundSprites[r].texture;

                int xStart = x * groundSpriteX;
                int yStart = y * groundSpriteY;

                for (int i = 0; i < tex.width; i++) {
                    for (int j = 0; j < tex.height; j++) {
                        groundAtlas.SetPixel(xStart + i, yStart + j, tex.GetPixel(i, j));
                    }
                }
            }
        }

        groundAtlas.Apply();

        // Each segment left after removing the gaps becomes one ground piece.
        var splitbounds = overallBound.SplitBounds(splitBounds.ToArray());

        groundPieces = new GameObject[splitbounds.Length];

        int ind = 0;
        foreach (var bound in splitbounds) {
            
            var lossyScaleBound = bound.FromWorldSpace(transform);
            var g = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetQuad();

            groundPieces[ind] = g;

            var mesh = QuadMesh(groundAtlas, lossyScaleBound.width, 300f);

            g.GetComponent<MeshFilter>().sharedMesh = mesh;

            var mr = g.GetComponent<MeshRenderer>();

            if (overrideMat != null) {
                var tex = mr.material.mainTexture;
                mr.material = overrideMat;
            }

            mr.material.mainTexture = groundAtlas;

            g.transform.SetParent(transform);
            g.transform.localPosition = Vector3.right * lossyScaleBound.min;

            // Converts yOffset from pixels to world units; with yOffset 2 and groundppu 16 this
            // gives 0.125.
            float yf = ((1f / groundppu * yOffset));

            var bc = g.GetComponent<BoxCollider2D>();
            bc.size = new Vector2(lossyScaleBound.width, 5000);
            // The box is 5000 tall, centred at -2500 - yf, so its top is at -yf, and moving the
            // piece up by yf puts it back on the unshifted ground line.
            bc.offset = new Vector2(lossyScaleBound.width / 2, -2500 - yf);

            g.transform.position += Vector3.up * yf;

            // The standing area is centred on the segment at the default ground height, with its X
            // scale set to half the segment width.
            var bird_susivable_area = new GameObject().AddComponent<BirdStandingArea>();
            bird_susivable_area.transform.SetXY(lossyScaleBound.center, groundYPosition);
            bird_susivable_area.transform.SetXScale(lossyScaleBound.width / 2);
            ind++;
        }

        Random.state = prevRandom;

        onPostGroundSetup.Invoke();

    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }

    private void Start()
    {
        StartCoroutine(LateStart());
    }

    public void OnGizmosDraw()
    {
        transform.SetY(groundYPosition);
        transform.SetZ(0);

    }

    /// <summary>
    /// The quad's top edge is at y = 0 and it extends height units downward, with UVs in world
    /// units. Multiplying by groundppu and dividing by the texture size repeats one texture pixel
    /// every 1/groundppu units. For example, a width of 10 with ppu 16 and an 800-pixel texture
    /// gives u = 0.2.
    /// </summary>
    public Mesh QuadMesh(Texture texture, float width, float height = 300f)
    {
        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];
        int[] tris = new int[6];

        vertices[0] = new Vector3(0, 0);
        vertices[1] = new Vector3(width, 0);
        vertices[2] = new Vector3(0, -height);
        vertices[3] = new Vector3(width, -height);

        uv[0] = new Vector2(0, 0);
        uv[1] = new Vector2(width, 0);
        uv[2] = new Vector2(0, -height);
        uv[3] = new Vector2(width, -height);

        for (int i = 0; i < uv.Length; i++) {
            uv[i] *= groundppu;
            uv[i].x /= texture.width;
            uv[i].y /= texture.height;
        }

        // Two triangles, 0-1-2 and 2-1-3, share the diagonal from vertex 1 to vertex 2.
        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;
        tris[3] = 2;
        tris[4] = 1;
        tris[5] = 3;

        Mesh m = new Mesh() {
            vertices = vertices,
            uv = uv,
            triangles = tris
        };

        return m;
    }
}
