/*
 * Animates the attached Light's range between minRange and maxRange along a curve over fixed time,
 * and swaps materials in the scene. Two end-of-frame waits after Start, it gives every
 * MeshRenderer groundMat's shader, stores the first bunny's shared material, assigns mat to every
 * bunny and restarts the curve clock. OnDestroy puts the stored bunny material back if one was
 * captured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightOverTime : MonoBehaviour
{
    Light wizardLight;
    public float minRange;
    public float maxRange;

    public AnimationCurve lightAnimation;

    public float timeScale = 0.2f;
    public float startTime;

    public Material mat;
    public Material groundMat;

    Material originalBunnyMat;



    // Start is called before the first frame update
    void Start()
    {
        wizardLight=GetComponent<Light>();
        // This offset start applies only until the coroutine overwrites startTime two frames
        // later.
        startTime+=Time.fixedTime;
        StartCoroutine(waitFewFrames());
    }

    IEnumerator waitFewFrames()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Reading material gives each renderer its own instance, so the shader change does not
        // alter shared material assets.
        MeshRenderer[] meshRends=FindObjectsOfType<MeshRenderer>();
        for(int i=0; i<meshRends.Length;i++)
            meshRends[i].material.shader = groundMat.shader;

        originalBunnyMat = BunnyManager.bunnies[0].rend.sharedMaterial;

        for(int i=0; i<BunnyManager.bunnies.Length;i++)
            BunnyManager.bunnies[i].rend.sharedMaterial=mat;

        startTime=Time.fixedTime;
    }

    void FixedUpdate()
    {
        // LerpUnclamped lets curve values outside 0..1 push the range past its limits; for
        // example, a curve value of 1.5 with ranges 2 and 6 gives 8.
        wizardLight.range=Mathf.LerpUnclamped(minRange, maxRange, lightAnimation.Evaluate((Time.fixedTime-startTime)/timeScale));
    }

    void OnDestroy()
    {
        if(originalBunnyMat!=null)
            for(int i=0; i<BunnyManager.bunnies.Length;i++)
                BunnyManager.bunnies[i].rend.sharedMaterial=originalBunnyMat;
    }
}
