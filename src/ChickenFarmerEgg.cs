/*
 * Egg visual that pays out a chicken's gold. When idle it keeps fading its sprite out.
 * StartEggAnimation plays the dropping frames stretched to the chicken's birth length, then the
 * disappearing frames. During those frames, gold is credited in step with animation progress, and
 * a coin popup appears whenever the whole-number total changes. After that it returns to fading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ChickenFarmerEgg : MonoBehaviour
{
    [HideInInspector]
    public OneTimeAnimation oneTimeAnim;

    public List<Game.Animation.SpriteFrame> eggsDropping;
    public List<Game.Animation.SpriteFrame> eggsDissapearing;
    
    UnityAction updateFunction;

    [HideInInspector]
    public float goldPerBirth = 50f;
    [HideInInspector]
    public float goldAwardedSoFar;

    public void Start()
    {
        oneTimeAnim = GetComponent<OneTimeAnimation>();

        // Clears the sprite so nothing shows before the first birth.
        oneTimeAnim.spriteRend.sprite = null;

        updateFunction = WaitForInstructions;
    }

    public void Update()
    {
        updateFunction();
    }

    public void StartEggAnimation(float length)
    {
        oneTimeAnim.SetAnimation(eggsDropping);
        oneTimeAnim.SetAnimationLength(length);
        oneTimeAnim.Play();

        updateFunction = WaitForEggAnimationEnd;
        // Restores full alpha, which WaitForInstructions keeps lowering between births.
        oneTimeAnim.spriteRend.color = Color.white;
    }

    public void WaitForEggAnimationEnd()
    {
        if (!oneTimeAnim.isPlaying)
            StartDissapearingAnimation();
    }

    public void StartDissapearingAnimation()
    {
        oneTimeAnim.SetAnimation(eggsDissapearing);
        oneTimeAnim.speedMulti = 1f;
        oneTimeAnim.Play();

        goldAwardedSoFar = 0f;

        updateFunction = UpdateDissapearingGold;
    }

    public void UpdateDissapearingGold()
    {
        // Only the increase since last frame is added. With goldPerBirth 49 and normalizedTime
        // moving from 0.5 to 0.6, 24.5 becomes 29.4 and 4.9 gold is credited.
        float curGold = oneTimeAnim.normalizedTime * goldPerBirth;
        PlayerScript.currentGold += curGold - goldAwardedSoFar;

        if ((int)curGold != (int)goldAwardedSoFar)
        {
            PopupSprite.SpawnCoinAtPoint(transform.position + (Vector3)Random.insideUnitCircle * 2f + Vector3.back * 2f);
        }

        goldAwardedSoFar = curGold;


        if (!oneTimeAnim.isPlaying)
        {
            updateFunction = WaitForInstructions;
        }
    }

    public void WaitForInstructions()
    {
        // Alpha drops by one per second of frame time.
        oneTimeAnim.spriteRend.SetAlpha(oneTimeAnim.spriteRend.color.a - Time.deltaTime);
    }

}
