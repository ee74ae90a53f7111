/*
 * Shakes every registered transform. Each instance adds itself to a static list in Awake, and
 * ShakeFor sets strength and duration on all of them. LateUpdate then jumps the local position to
 * random offsets that shrink as time runs out, and returns x and y to 0 afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
 public class ScreenShake : MonoBehaviour {
    public static List<ScreenShake> instances;
    //set timer
    [SerializeField]
    public float secondsMore;
    public float radius;
    public float minTimeBetweenShakes=0.03f;
    [HideInInspector]
    public float shakeLength;
    //bad programming!!!! without list of shake times
    [HideInInspector]
    public float timeForNextShake;

    public static void ShakeFor(float seconds, float radius=0.5f)
    {
        if (instances == null)
        {
            return;
        }
        // Runs backwards, so removing destroyed entries keeps the unvisited indexes valid. A
        // longer shake already running is kept, but radius always takes the new value.
        for (int i = instances.Count - 1; i >=0 ; i--)
        {
            var instance = instances[i];
            if (instance == null)
            {
                instances.RemoveAt(i);
            }
            else
            {
                instance.radius = radius;
                if (instance.secondsMore < seconds)
                {
                    instance.secondsMore = seconds;
                    instance.shakeLength = seconds;
                }
            }
        }
    }

    private void Awake()
    {
        if (instances==null)
        {
            instances = new List<ScreenShake>();
        }
        instances.Add(this);
        timeForNextShake = 0;
    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }

    void LateUpdate () {
        if (secondsMore<=0)
        {
            var localCam = transform.localPosition;
            //gives that nice shake sensation next time shake happens, since cam is reset to 0 at start
            //without localcam values when reset, it never goes back right, stays random position
            localCam.x = 0;
            localCam.y = 0;
            transform.localPosition = localCam;
            return;
        }
        // Uses unscaled time, so Time.timeScale does not slow or stop the shake.
        secondsMore -= Time.unscaledDeltaTime;

        if (timeForNextShake<Time.unscaledTime)
        {
             // The offset fades linearly, e.g. with shakeLength 1 and 0.25 s left, the radius is
             // quartered; z is kept.
             var v3 = Random.insideUnitSphere*radius*(secondsMore/shakeLength);
             v3.z = transform.localPosition.z;
             transform.localPosition =v3;
             timeForNextShake = minTimeBetweenShakes + Time.unscaledTime;
        }
	}
}
