/*
 * Provides the same row layout as BackgroundElements, but over abstract elements: a subclass
 * reports how many choices exist and hands out a BackgroundElement carrying a precomputed
 * horizontal bound and a fresh scene object. CreateBG calls OnPreUpdate before seeding Random,
 * then places elements with the same widened span, pit skipping and flip rules, parenting each
 * under this object. BackgroundGameobjectElement backs the elements with prefabs, measuring each
 * prefab through a temporary instance whenever it changes. Unlike BackgroundElements, the seed is
 * not offset by the manager's seed, and spacing always includes the element width.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// spawns art through the level
/// </summary>
[ExecuteInEditMode()]
public abstract class BackgroundElementsAbstract : MonoBehaviour, BackgroundManager.BackgroundElementCreator
{
    [Header("Sprites will be set to touch, distance will be seperation between sprites")]
    public bool consecutive = false;
    /// <summary>
    /// Count of elements GetElement accepts; CreateBG stops with an error when it is zero, and
    /// otherwise asks for indices from 0 up to one below it.
    /// </summary>
    public abstract int NumberOfChoices();

    public abstract BackgroundElement GetElement(int elementIndex);
   

    public float distanceBetweenObjects = 1;

    public Vector3 randomVariation;

    public float yPos;
    public int seed = -1;

    public FlipType flipType = FlipType.NoFlip;
    
    public float zPos = 0;

    public bool destroyOverCliffs = false;

    public bool manualEdit = false;

    /// <summary>
    /// Runs before Random is seeded, so work done here leaves the seeded layout unchanged.
    /// </summary>
    public virtual void OnPreUpdate()
    {
    }

    public void Awake()
    {
        if (seed == -1)
        {
            seed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        }
    }

    public void Start()
    {
        if (Application.isPlaying)
        {
            Destroy(this);
        }
    }

    public void UpdateBackground()
    {
        if (!Application.isPlaying)
        {
            if (!manualEdit)
            {    
                transform.DestroyAllChildrenImmideate();
                CameraScript c = CameraScript.editorInstance;
                if (c)
                {
                    if (BackgroundManager.overideBackground)
                    {
                        CreateBG(BackgroundManager.overideBound.min, BackgroundManager.overideBound.max);
                    }
                    else
                    {
                        CreateBG(c.minXPosition, c.maxXPosition);
                    }
                }
                else
                {
                    if (BackgroundManager.overideBackground)
                    {
                        CreateBG(BackgroundManager.overideBound.min, BackgroundManager.overideBound.max);
                    }
                    else
                    {
                        CreateBG(-300, 300);
                    }
                }
            }
        }
    }

    public enum FlipType
    {
        NoFlip,
        AlternateFlip,
        RandomFlip
    }

    public void CreateBG(float leftSide, float rightSide)
    {
        if (manualEdit)
        {
            return;
        }
        OnPreUpdate();
        leftSide -= 100;
        rightSide += 100;

        UnityEngine.Random.InitState(seed);
        if (NumberOfChoices() == 0)
        {
            Debug.LogError("NoElements");
            return;
        }
        transform.DestroyAllChildrenImmideate();

        bool lastFlip = false;

        Paralax p = GetComponentInParent<Paralax>();
        if (p)
        {
            if (p.enabled)
                zPos = p.zPos; // Using paralax to set the z, if paralax is enabled
        }
        transform.SetZ(zPos);

        leftSide += UnityEngine.Random.Range(-30, -25);
        int count = 0;
        Bound1D[] voids = null;
        if (destroyOverCliffs)
        {
            voids = Pit.editorPits;
        }

        while (leftSide < rightSide)
        {
            var element = GetElement(UnityEngine.Random.Range(0, NumberOfChoices()));

            var width = element.localBound.width;

            float realZPos = zPos + UnityEngine.Random.Range(-randomVariation.z, randomVariation.z);

            float realXPostn = leftSide + width / 2;
            Bound1D bound = Bound1D.PosWidth(realXPostn, width);

            // Width is always part of the step: width 3, distanceBetweenObjects 1 and no x
            // variation advance leftSide by 4, leaving a gap of 1; the 0.1 floor keeps the loop
            // from stalling.
            float addedSep = width + distanceBetweenObjects + UnityEngine.Random.Range(-randomVariation.x, randomVariation.x);
            

            if (addedSep < 0.1f)
            {
                addedSep = 0.1f;
            }

            leftSide += addedSep;

            count++;
            if (destroyOverCliffs)
            {
                foreach (var v in voids)
                {
                    if (v.Intersects(bound))
                    {
                        goto SKIPPERDIDO;
                    }
                }
            }
            // The instance is only read after the pit check, so skipped slots create no object;
            // for GameObjectElement each read instantiates a new copy, hence the single read.
            var elementgObject = element.elementInstance;
            elementgObject.transform.SetParent(transform);

            // Flipping goes through the transform rather than a renderer, and NoFlip leaves the
            // instance's flip as it came.
            if (flipType == FlipType.AlternateFlip)
            {
                elementgObject.transform.SetXFlip(lastFlip);
                lastFlip = !lastFlip;
            }
            else if (flipType == FlipType.RandomFlip)
            {
                elementgObject.transform.SetXFlip(UnityEngine.Random.value > 0.5f);
            }

            elementgObject.transform.position = new Vector3(realXPostn, yPos + UnityEngine.Random.Range(-randomVariation.y, randomVariation.y),
                realZPos);
        SKIPPERDIDO:
            continue;
        }
    }
  
    /// <summary>
    /// localBound is the element's horizontal extent relative to its own transform, used for
    /// spacing and the pit test; elementInstance supplies the object to place.
    /// </summary>
    public abstract class BackgroundElement
    {
        public Bound1D localBound;
        public abstract GameObject elementInstance
        {
            get;
        }
    }

    public void OnDrawGizmosSelected()
    {
        var top = yPos + randomVariation.y;
        var bottom = yPos - randomVariation.y;
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(new Vector3(-999999, top), new Vector3(999999, top));
        Gizmos.DrawLine(new Vector3(-999999, bottom), new Vector3(999999, bottom));

    }
}

public class BackgroundGameobjectElement : BackgroundElementsAbstract
{
    public GameObject[] gameObjects;
    public GameObjectElement[] elements;
    
    public override BackgroundElement GetElement(int elementIndex)
    {
        return elements[elementIndex];
    }

    /// <summary>
    /// The count comes from gameObjects while GetElement reads elements, which works because
    /// CreateBG runs OnPreUpdate first and that keeps the two arrays the same length.
    /// </summary>
    public override int NumberOfChoices()
    {
        return gameObjects.Length;
    }

    public override void OnPreUpdate()
    {
        // A size change builds a fresh, all-null array, so every element is recreated and then
        // measured by SetPrefab below.
        if (elements == null || gameObjects.Length != elements.Length)
        {
            elements = new GameObjectElement[gameObjects.Length];
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] == null)
                {
                    elements[i] = new GameObjectElement();
                }
            }
        }
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].SetPrefab(gameObjects[i]);
        }
        base.OnPreUpdate();
    }

    public class GameObjectElement : BackgroundElement
    {
        public GameObject prefab;

        public override GameObject elementInstance
        {
            get
            {
                return Instantiate(prefab);
            }
        }
        /// <summary>
        /// Measures the prefab's horizontal extent by instantiating a temporary copy, joining the
        /// bounds of all its SpriteRenderers and converting the result into the copy's local space;
        /// a prefab with no sprite renderers gets a zero-width bound. Passing the current prefab
        /// returns early, so measuring happens only on change. Errors while measuring are logged,
        /// and the copy is destroyed either way.
        /// </summary>
        public void SetPrefab(GameObject prefab)
        {
            if (this.prefab == prefab)
            {
                return;
            }
            this.prefab = prefab;
            var temp = elementInstance;
            try
            {
                var srs = temp.GetComponentsInChildren<SpriteRenderer>();
                localBound = new Bound1D(0, 0);
                if (srs.Length > 0)
                {
                    Bound1D[] bounds = new Bound1D[srs.Length];
                    for (int i = 0; i < srs.Length; i++)
                    {
                        bounds[i] = srs[i].GetBound1D();
                    }
                    Bound1D bound = new Bound1D(bounds);

                    localBound = bound.FromWorldSpace(temp.transform);
                }
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
            DestroyImmediate(temp);
        }

    }
}
