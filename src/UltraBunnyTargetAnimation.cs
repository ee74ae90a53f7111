/*
 * Shows concentric rings of copied bunnyMarker sprites around a target point. SetTarget adds
 * missing rings, where ring i has 6 + 2i sprites at radius 2.5 + 1.2i and alternates rotation
 * direction. FixedUpdate runs the current action: fade in while following the wizard flame, then
 * glide to nextTarget and stick to it. After that, rings below indexOfDisabledRings expand and
 * spin, while the rest fade and shrink. Each BunnySpawned lowers that index, so one ring retracts
 * per attack.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UltraBunnyTargetAnimation : MonoBehaviour
{
  public const float radius = 2.5f;
  public const float increaseInRadius = 1.2f;
  public const float rotSpeed = 10;
  public const float timeToLand = 0.5f;

  public const int numberOfBunniesPerRing = 6;
  public const int increaseOfBunniesPerRing = 2;

  public const float timeToAlphaIn = 0.5f;


  public class Ring
  {
    public GameObject parent;
    public List<SpriteRenderer> rends;
    public float targetRadius;
    public float currentRadius;
    public bool clockWise;

    public float _alpha;
    public float normalizedRadius
    {
      get
      {
        return currentRadius / targetRadius;
      }
      set
      {
        value = Mathf.Clamp01(value);
        currentRadius = value * targetRadius;
        for (int i = 0; i < rends.Count; i++)
        {
          // Sprites are spaced evenly around the circle: index i maps from 0..Count onto 0..360
          // degrees, so 6 sprites sit 60 degrees apart.
          rends[i].transform.localPosition = GameMath.AClockWiseRotate(Vector2.up, GameMath.Map(i,0,rends.Count,0,360)) * currentRadius;
        }
      }
    }
    public float alpha
    {
      get => _alpha;
      set
      {
        value = Mathf.Clamp01(value);
        _alpha = value;
        for (int i = 0; i < rends.Count; i++)
        {
          rends[i].SetAlpha(value);
        }
      }
    }
    public bool state
    {
      set
      {
        for (int j = 0; j < rends.Count; j++)
        {
          rends[j].enabled = value;
        }
      }
    }

    public void Rotate()
    {
      // The parent turns 10 degrees per second, and each sprite is counter-rotated by the same
      // angle so it stays upright.
      float rot = clockWise ? -rotSpeed : UltraBunnyTargetAnimation.rotSpeed;
      float val = parent.transform.localEulerAngles.z + rot * Time.deltaTime ;
      parent.transform.SetLocalZRot(val);
      for (int j = 0; j < rends.Count; j++)
      {
        rends[j].transform.SetLocalZRot(-val);
      }
    }

    public void AlphaOut()
    {
      // Fades out fully in 1 s, while AlphaIn takes 2 s.
      alpha -= Time.deltaTime;
    }
    public void AlphaIn()
    {
      alpha += (Time.deltaTime * 0.5f);
    }
    public void Reset()
    {
      normalizedRadius = 0;
    }
  }

  [HideInInspector]public List<Ring> markers;

  [HideInInspector]
  float timeToDisableNext;
  [HideInInspector]public Transform nextTarget;
  [HideInInspector]public UltraBunnyController bunnyController;
  public SpriteRenderer bunnyMarker;

  public UnityAction action;
  bool targetReached;


  [HideInInspector]
  int indexOfDisabledRings = 9999;
  public void SetTarget(int numberOfRings)
  {
    if(markers == null) { markers = new List<Ring>(); }
    // Starts at the existing count, so rings are only ever added and reused; a negative count adds
    // none.
    for (int i = markers.Count; i < numberOfRings; i++)
    {
      var ring = new Ring();
      ring.parent = new GameObject(i.ToString());
      ring.parent.transform.SetParent(transform);
      ring.parent.transform.localPosition = Vector3.zero;
      List<SpriteRenderer> newRends = new List<SpriteRenderer>();
      int numOfBunnies = numberOfBunniesPerRing + i * increaseOfBunniesPerRing;
      for (int j = 0; j < numOfBunnies; j++)
      {
        // Clones the template that Awake deactivated, so each copy is activated explicitly.
        SpriteRenderer newRend = Instantiate(bunnyMarker.gameObject, transform).GetComponent<SpriteRenderer>();
        newRend.gameObject.SetActive(true);

        newRend.transform.SetParent(ring.parent.transform);
        newRends.Add(newRend);
      }
      ring.rends = newRends;
      ring.targetRadius = radius + increaseInRadius * i;
      ring.currentRadius = 0;
      ring.clockWise = i % 2 == 1;
      markers.Add(ring);
    }

    // All requested rings start active; each BunnySpawned call then retires the outermost active
    // ring.
    indexOfDisabledRings = numberOfRings;
    StartAppearing();

    targetReached = false;
    for (int i = 0; i < markers.Count; i++)
    {
      // Rings beyond the requested count stay built but have their renderers hidden.
      markers[i].state = i < numberOfRings;
    }
  }
  public void BunnySpawned()
  {
    indexOfDisabledRings--;
  }
  private void Awake()
  {
    if(markers == null) { markers = new List<Ring>(); }
    bunnyMarker.gameObject.SetActive(false);
  }  
  void StartAppearing()
  {
    for (int i = 0; i < markers.Count; i++)
    {
      markers[i].alpha = 0;
      markers[i].normalizedRadius = 0;
    }
    action = UpdateAppearing;
  }
  void UpdateAppearing()
  {
    // Progress is judged by the first ring's alpha alone, which takes about 2 s to reach full.
    if (markers[0].alpha > 0.999f)
    {
      for (int i = 0; i < markers.Count; i++) {markers[i].alpha = 1;}
      StartSeeking();
    }
    else
    {
      for (int i = 0; i < markers.Count; i++) {markers[i].AlphaIn();}
      transform.SetXY(bunnyController.wizardFlamePos);
    }
  }

  void StartSeeking()
  {
    action = UpdateSeeking;
    targetReached = false;
  }
  void UpdateSeeking()
  {
    if (nextTarget)
    {
      if(!targetReached)
      {
        Vector2 targetPos = nextTarget.position;
        Vector2 pos = transform.position;
        Vector2 diff = (targetPos - pos);
        float mag = diff.magnitude;
        if(mag > 20)
        {
          // Far away, the marker closes a fixed fraction per second. The near branch's rate
          // simplifies to 20 / (timeToLand × mag): 2 at 20 units, matching the far branch, 4 at 10
          // units and 40 at 1 unit, so it speeds up as it nears.
          transform.position = Vector2.Lerp(pos,targetPos,2f * Time.deltaTime);
        }
        else
        {
          transform.position = Vector2.Lerp(pos,targetPos,(1f/(timeToLand - (timeToLand * (1- mag / 20)))) * Time.deltaTime);
        }
        // Within 1 unit the marker counts as arrived and then snaps to the target every step.
        if(Vector2.Distance(transform.position, nextTarget.position) < 1){targetReached = true;}
      }
      else
      {
        transform.position = nextTarget.position;
      }
    }
    if (targetReached){
        for (int i = 0; i < markers.Count; i++)
        {
          // With 3 rings and one BunnySpawned, the index is 2, so ring 2 fades and shrinks while
          // rings 0 and 1 keep spinning.
          if(indexOfDisabledRings > i)
          {
            markers[i].Rotate();
            markers[i].normalizedRadius += Time.deltaTime;
          }
          else
          {
            markers[i].AlphaOut();
            markers[i].normalizedRadius -= Time.deltaTime;
          }
        }
      } 
  }

  private void FixedUpdate()
  {
    if(action != null){action.Invoke();}
    // Forces depth to -2 after every update.
    transform.SetZ(-2);
  }
}
