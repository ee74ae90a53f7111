/*
 * Instantiates randomly chosen prefabs at near-even spacing across a span, as another
 * BackgroundElementCreator. Its edit-mode UpdateBackground path and play-mode self-removal match
 * BackgroundElements. CreateBG, however, fixes the number of objects from the span length up front
 * instead of stepping by each object's width, and reads Paralax only from this object.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// spawns art through the level
/// </summary>
[ExecuteInEditMode()]
public class BackgroundPrefabs : MonoBehaviour, BackgroundManager.BackgroundElementCreator
{
    public GameObject[] prefabs;

    public float distanceBetweenObjects = 1;

    public Vector3 randomVariation;

    public float yPos;
    public int seed = -1;
    public FlipType flipType = FlipType.NoFlip;
    public float zPos = 0;

    public bool manualEdit = false;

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
        UnityEngine.Random.InitState(seed);
        if (prefabs.Length == 0)
        {
            Debug.LogError("NoPrefabs", gameObject);
            return;
        }

        // Rejects spacing under 0.001, which would make the count computed below huge or
        // undefined.
        if (distanceBetweenObjects < 0.001f)
        {
            Debug.LogError("DistanceTooSmall", gameObject);
            return;
        }

        transform.DestroyAllChildrenImmideate();
        
        // Example: a span of -300 to 300 with spacing 10 gives 600 / 10 + 2 = 62 objects; pos
        // starts at -310 and each pass adds the spacing first, so with no x variation they sit at
        // -300, -290, and so on up to 310.
        float distance = rightSide - leftSide;
        float pos = leftSide - distanceBetweenObjects;
        int numberOfPrefabs = (int)(distance / distanceBetweenObjects) + 2;

        bool lastFlip = false;

        Paralax p = GetComponent<Paralax>();
        if (p)
        {
            if (p.enabled)
                zPos = p.zPos; // Using paralax to set the z, if paralax is enabled
        }
        transform.SetZ(zPos);

        {
            while (numberOfPrefabs != 0)
            {
                numberOfPrefabs--;
                // The x jitter is added to pos itself, so each offset carries into every later
                // position and the row can drift as it goes.
                pos += distanceBetweenObjects + UnityEngine.Random.Range(-randomVariation.x, randomVariation.x);

                // Children are named by the remaining count, from 61 down to 0 in the example
                // above.
                GameObject prefab = GetRandomPrefab(numberOfPrefabs.ToString());

                // NoFlip leaves each copy as instantiated.
                if (flipType == FlipType.AlternateFlip)
                {
                    prefab.transform.SetXFlip(lastFlip);
                    lastFlip = !lastFlip;
                }
                else if (flipType == FlipType.RandomFlip)
                {
                    prefab.transform.SetXFlip(UnityEngine.Random.value > 0.5f);
                }
               

                float realZPos = zPos + UnityEngine.Random.Range(-randomVariation.z, randomVariation.z);
                prefab.transform.position = new Vector3(pos, 
                    yPos + UnityEngine.Random.Range(-randomVariation.y, randomVariation.y),
                    realZPos);
            }
        }
    }

    /// <summary>
    /// Picks uniformly among prefabs; only the root of the copy gets this object's layer.
    /// </summary>
    public GameObject GetRandomPrefab(string name)
    {
        GameObject prefab = prefabs[UnityEngine.Random.Range(0, prefabs.Length)];
        var g= Instantiate(prefab);
        g.layer = gameObject.layer;
        g.transform.SetParent(transform);
        return g;
    }

    /// <summary>
    /// Draws the band yPos ± randomVariation.y, within which prefabs are placed, in the current
    /// gizmo colour.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
        var top = yPos + randomVariation.y;
        var bottom = yPos - randomVariation.y;
        Gizmos.DrawLine(new Vector3(-999999, top), new Vector3(999999, top));
        Gizmos.DrawLine(new Vector3(-999999, bottom), new Vector3(999999, bottom));
    }
}
