/*
 * Lays a row of randomly chosen sprites across a horizontal span as child SpriteRenderer objects,
 * as one of the creators BackgroundManager calls through BackgroundElementCreator. In edit mode
 * UpdateBackground clears the children and calls CreateBG with the manager's override bound, the
 * editor camera's x range, or -300 to 300. CreateBG seeds Unity's global Random from offsetedSeed
 * first, so the same seeds and settings rebuild the same row. In play mode the component removes
 * itself in Start, and the children it built stay.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// spawns art through the level
/// </summary>
[ExecuteInEditMode()]
public class BackgroundElements : MonoBehaviour, BackgroundManager.BackgroundElementCreator
{  
    public Sprite[] sprites;

    [Header("Sprites will be set to touch, distance will be seperation between sprites")]
    public bool absoluteDistance = false;

    public Color startingColor = Color.white;

    public float distanceBetweenObjects = 1;

    public Vector3 randomVariation;

    public float yPos;
    public int seed = -1;

    public FlipType flipType = FlipType.NoFlip;
    /// <summary>
    /// Adding the manager's seed lets one change on the manager reshuffle every creator; the sum
    /// wraps on overflow under C#'s default unchecked arithmetic.
    /// </summary>
    public int offsetedSeed {
        get {
            if (BackgroundManager.editorInstance)
            {
                return seed + BackgroundManager.editorInstance.seed;
            }
            return seed;
        }
    }
    public float zPos = 0;

    public bool destroyOverCliffs = false;

    public bool manualEdit = false;

    [Range(0,0.5f)]
    public float randomParalax = 0;

    public void Awake()
    {
        // -1 marks an unset seed; the replacement comes from Random.Range's integer overload,
        // whose upper bound is exclusive.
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
                        CreateBG(-300,300);
                    }
                }
            }
        }
        else
        {
            // Play mode reaches here from BackgroundManager.Awake, before Start removes this
            // component; the parent Paralax is removed only when per-element random parallax is
            // on.
            if (!manualEdit)
            {
                Paralax p = GetComponentInParent<Paralax>();
                if (p && Application.isPlaying && p)
                {
                    if (Mathf.Abs(randomParalax) > 0)
                    {
                        GameObject.Destroy(p);
                    }
                }
            }
        }
    }

    public enum FlipType
    {
        NoFlip,
        AlternateFlip,
        RandomFlip,
        Flip
    }

    public void CreateBG(float leftSide, float rightSide)
    {
        if (manualEdit)
        {
            return;
        }
        // The span is widened by 100 on each side, and the start moves a further 26 to 30 units
        // left below, since the integer Range(-30, -25) excludes -25.
        leftSide -= 100;
        rightSide += 100;

        // Every random choice below comes from this one sequence in a fixed order, so adding,
        // removing or reordering a Random call changes the whole layout for a given seed.
        UnityEngine.Random.InitState(offsetedSeed);
        if (sprites.Length == 0)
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
        // Each pass centres a sprite at leftSide + width/2 and then advances leftSide. Example
        // with width 2, distanceBetweenObjects 1 and no x variation: with absoluteDistance off the
        // step is 3, leaving a gap of 1; with it on the step is 1, so neighbours overlap by 1. The
        // 0.1 floor keeps the loop moving when negative values would stall it.
        while (leftSide < rightSide)
        {
            var sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            var width= sprite.bounds.size.x;

            float realZPos = zPos + UnityEngine.Random.Range(-randomVariation.z, randomVariation.z);

            float realXPostn = leftSide + width/2 ;
            Bound1D bound = Bound1D.PosWidth(realXPostn, width);

            float addedSep = distanceBetweenObjects + UnityEngine.Random.Range(-randomVariation.x, randomVariation.x);
            
            if (!absoluteDistance)
            {
                addedSep += width;
            }
            if (addedSep < 0.1f)
            {
                addedSep = 0.1f;
            }
           
            leftSide += addedSep;
            
            count++;
            // A slot whose bound touches any pit is skipped after leftSide and count have
            // advanced, so the gap stays empty and child names skip that number.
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
            var element = GetRandomElement(   count.ToString(),sprite);

            // Alternate flipping starts unflipped; NoFlip and Flip both take the last branch.
            if (flipType == FlipType.AlternateFlip)
            {
                element.flipX = lastFlip;
                lastFlip = !lastFlip;
            }
            else if (flipType == FlipType.RandomFlip)
            {
                element.flipX = UnityEngine.Random.value > 0.5f;
            }
            else
            {
                element.flipX = flipType == FlipType.Flip;
            }

            element.transform.position = new Vector3(realXPostn, yPos + UnityEngine.Random.Range(-randomVariation.y,randomVariation.y),
                realZPos);
            // Each element gets its own Paralax whose multiplier is the parent's plus up to
            // ±randomParalax.
            if (p && Mathf.Abs(randomParalax) > 0)
            {
                Paralax paralax = element.gameObject.AddComponent<Paralax>();
                paralax.paralaxMulti = p.paralaxMulti + UnityEngine.Random.Range(-randomParalax, randomParalax);
                paralax.centerAtParent = p.centerAtParent;
            }
        SKIPPERDIDO:
            continue;
        }
    }

    public SpriteRenderer GetRandomElement(string name, Sprite sprite = null)
    {
        GameObject g = new GameObject(name);
        g.layer = gameObject.layer;
        SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
        // A null sprite draws a random one, which consumes a value from the seeded sequence.
        sr.sprite = sprite == null ? sprites[UnityEngine.Random.Range(0, sprites.Length)] : sprite;
        sr.color = startingColor;
        g.transform.SetParent(transform);
        return sr;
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
