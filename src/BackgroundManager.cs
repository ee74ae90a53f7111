/*
 * Runs the background creators under this object and adds a sun or moon for the level. In edit
 * mode, Update asks every BackgroundElementCreator child to rebuild each frame unless hideChildren
 * is set. In play mode, Awake (skipped when no CameraScript instance exists) keeps one manager,
 * reactivates the children, adds the scene name's character codes to the seed, lets the creators
 * run once, moves everything onto the background layer, passes the level's race list to
 * BunnyManager and builds the parallax sun. OverideBackground sets a static span the creators
 * read; Awake clears its flag, so each override serves one scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Game.AI;

/// <summary>
/// drives the background art creators of a level and places its sun
/// </summary>
[ExecuteInEditMode]
public class BackgroundManager : MonoBehaviour
{

    public static BackgroundManager _editorInstance;
    /// <summary>
    /// Cached after a scene search; a destroyed manager converts to false, which triggers a new
    /// search.
    /// </summary>
    public static BackgroundManager editorInstance
    {
        get
        {
            if (!_editorInstance)
            {
               _editorInstance = GameObject.FindObjectOfType<BackgroundManager>();
            }
            return _editorInstance;
        }
    }

    public bool hideChildren = false;

    public static BackgroundManager instance;

    [SerializeField] public WorldType worldType;

    [SerializeField]
    public int seed;

    [SerializeField]
    public LevelSpecificStuff levelStuff;
    public bool destroyIfAnotherBGManagerExists = true;
    public static Bound1D overideBound;
    public bool generateLevelBasedSeed = true;

    /// <summary>
    /// Falls back to HumanWorld when no manager exists in the scene.
    /// </summary>
    public static WorldType bgWorldType
    {
        get
        {
            if (!editorInstance)
            {
                return WorldType.HumanWorld;
            }
            return editorInstance.worldType;
        }
    }

    public static bool overideBackground;

    public static void OverideBackground(Bound1D bound)
    {
        overideBound = bound;
        overideBackground = true;
    }
    
    private void Awake()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        if (!CameraScript.instance)
        {
            return;
        }
        // A second manager removes its whole GameObject when destroyIfAnotherBGManagerExists is
        // set; with it off, it carries on without replacing instance.
        if (instance)
        {
            if (destroyIfAnotherBGManagerExists)
            {
                DestroyImmediate(gameObject);
                return;
            }
        }
        else
        {
            instance = this;
        }
        // Children are switched on before the creators run and before the layer pass, which
        // collects only active objects.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
        // Each character's code is added to the serialized seed, so a scene named "Ab" adds 65 +
        // 98 = 163; the first loaded scene decides.
        string sceneName = SceneManager.GetSceneAt(0).name;
        foreach (char c in sceneName)
        {
            seed += c;
        }
        UnityEngine.Random.InitState(seed);
        BackgroundElementCreator[] cs = GetComponentsInChildren<BackgroundElementCreator>();

        float leftSide;
        float rightSide;

        if (overideBackground)
        {
            leftSide = overideBound.min;
            rightSide = overideBound.max;
        }
        else
        {
            // Without an override the level bound is stored in overideBound, but the flag cleared
            // below stops creators from taking the override path.
            leftSide = CameraScript.minXPos;
            rightSide = CameraScript.maxXPos;
            overideBound = CameraScript.levelBound;
        }

        overideBackground = false;
        foreach (var c in cs)
        {
            c.UpdateBackground();
        }

        if (Application.isPlaying)
        {
            // Runs after the creators, so objects they produced are moved onto the background
            // layer too.
            foreach (var t in GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = LayerMasks.layerIndexOfBackground;
            }
        }

        BunnyManager.Intialise();
        // An empty or missing race list leaves BunnyManager's random races as they were.
        if (levelStuff != null)
        {
            if (levelStuff.racesToUse != null && levelStuff.racesToUse.Length > 0)
            {
                BunnyManager.allowedRandomRaces = levelStuff.racesToUse;
            }
        }

        // The sun is a child object with a Paralax of multiplier 0.997, centred through
        // SetCenterPreStart at the editor camera's x plus sunOffset and raised by sunYOffset.
        if (levelStuff.sunType != LevelSpecificStuff.SunType.Non)
        {
            GameObject sunObject = new GameObject("sun");
            sunObject.transform.SetParent(transform);
            sunObject.transform.SetY(levelStuff.sunYOffset);
            sunObject.tag = "IL";
            sunObject.layer = LayerMasks.layerIndexOfBackground;

            SpriteRenderer sr = sunObject.AddComponent<SpriteRenderer>();

            sun = sunObject.AddComponent<Paralax>();
            sun.paralaxMulti = 0.997f;
            sun.SetCenterPreStart(CameraScript.editorInstance.transform.position.x+levelStuff.sunOffset);
            sr.sprite = GetSunSprite(levelStuff.sunType);
        }
    }


    public static Paralax sun;

    [System.Serializable]
    public class LevelSpecificStuff
    {
        public enum SunType
        {
            Non,
            MoonSmall,
            MoonMedium,
            MoonLarge,
            SunSmall,
            SunLarge,
            BloodMoon,
            ElfMoon1,
            ElfMoon2,
            ElfMoon3,
            ElfMoon4
        }
        public SunType sunType;
        [Range(-100, 100)]
        public float sunOffset;

        [Range(-100, 100)]
        public float sunYOffset;

        [Header("If non than all are used")]
        public Race[] racesToUse;
    }

    /// <summary>
    /// Non, and any value not listed, gives null.
    /// </summary>
    public static Sprite GetSunSprite(LevelSpecificStuff.SunType sunType)
    {
        if (sunType == LevelSpecificStuff.SunType.MoonSmall)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMoonSmallSprite();
        }
        if (sunType == LevelSpecificStuff.SunType.MoonMedium)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMoonMediumSprite();
        }
        if (sunType == LevelSpecificStuff.SunType.MoonLarge)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetMoonLargeSprite();
        }
        if (sunType == LevelSpecificStuff.SunType.SunSmall)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSunSmallSprite();
        }
        if (sunType == LevelSpecificStuff.SunType.SunLarge)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetSunLargeSprite();
        }
        if (sunType == LevelSpecificStuff.SunType.BloodMoon)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetBloodMoonSprite();
        }
        if (sunType == LevelSpecificStuff.SunType.ElfMoon1)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetElfMoon1Sprite();
        }
        if (sunType == LevelSpecificStuff.SunType.ElfMoon2)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetElfMoon2Sprite();
        }
        if (sunType == LevelSpecificStuff.SunType.ElfMoon3)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetElfMoon3Sprite();
        }
        if (sunType == LevelSpecificStuff.SunType.ElfMoon4)
        {
            return Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetElfMoon4Sprite();
        }
        return null;
    }

    private void Update()
    {
        UpdateBackground();
    }

    /// <summary>
    /// Edit mode only; !this catches a destroyed component, and hideChildren freezes the current
    /// children.
    /// </summary>
    private void UpdateBackground()
    {
        if (Application.isPlaying)
        {
            return;
        }
        if (!this || hideChildren)
        {
            return;
        }
        BackgroundElementCreator[] cs = GetComponentsInChildren<BackgroundElementCreator>();
        for (int i = 0; i < cs.Length; i++)
        {
            cs[i].UpdateBackground();
        }
    }

    private void SetChildrenActiveStatus(bool status)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(status);
        }
    }

    /// <summary>
    /// Implemented by each art spawner; the manager finds them with GetComponentsInChildren, which
    /// also includes this object's own components.
    /// </summary>
    public interface BackgroundElementCreator
    {
        void UpdateBackground();
    }
}
