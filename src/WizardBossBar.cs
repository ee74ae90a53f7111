/*
 * Boss bar driven by PlayerScript.timerNormTime. Each Update calls UITimer.KillTimer, fills a
 * child ResizableMesh upward from a fixed bottom, swaps the logo above 0.99 and activates queued
 * one-time animations as their thresholds pass. Start detaches the bar, adds a CitrinBG sprite and
 * registers OnLevelEnd with PlayerScript; in the two shaman worlds it hands over to the bar from
 * GetShamanBar and destroys itself. OnLevelEnd plays a shaman laugh only when the level ended
 * without a win.
 */
using Game.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class WizardBossBar : MonoBehaviour
{
    public const float zPos = -25;
    static public WizardBossBar instnace;
    ResizableMesh nomNomHealthBar;
    Vector3 originalScale;
    float originalBottomLocalY;
    SpriteRenderer spriteRend;

    [Serializable]
    public class WizardBossPercentage
    {
        public float percentageForTrigger;
        public OneTimeAnimation oneTimeAnim;
    }
    public List<WizardBossPercentage> wizardBossPercentage;
    public SpriteRenderer logo;
    public Sprite logoOnWin;

    public Sprite citrinBGSprite;

    [HideInInspector]
    public bool intialisedForForthWorld = false;
    static UnityAction jp;

    public static void OnLevelEnd()
    {        
        //we need to test for not won because if the players win, the same thing is called for the level end
        //which in this case would be used to ask audio manger to play shaman laugh
        if (PlayerScript.EndGameInformation.won == false)
        {
            if (instnace != null)
            {
                Game.Audio.UnitVoiceAudio.PlayShamanLaugh(CameraScript.instance.xPosition);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        instnace = this;

        nomNomHealthBar = GetComponentInChildren<ResizableMesh>();
        spriteRend = GetComponent<SpriteRenderer>();

        originalScale = nomNomHealthBar.transform.localScale;
        // Bottom edge in local space, kept fixed while the bar resizes.
        originalBottomLocalY = nomNomHealthBar.transform.localPosition.y - originalScale.y / 2;

        transform.SetXScale(1f / transform.lossyScale.x);
        transform.SetParent(null);
        transform.SetZ(zPos);

        SpriteRenderer citrinBG = new GameObject("CitrinBG").AddComponent<SpriteRenderer>();
        citrinBG.transform.SetParent(transform,false);
        citrinBG.transform.localPosition = new Vector3(0,0,0.5f);
        // Without an assigned sprite, the default background comes from the resource paths helper.
        if (citrinBGSprite == null)
        {
            citrinBG.sprite = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetCitrinBarBackground();
        }
        else
        {
            citrinBG.sprite = citrinBGSprite;
        }
        citrinBG.gameObject.layer = gameObject.layer;

        if (intialisedForForthWorld == false)
        {
            if (BackgroundManager.bgWorldType == WorldType.ShamanJungleWorld
                || BackgroundManager.bgWorldType == WorldType.ShamanTempleWorld)
            {
                WizardBossBar intialisedBar = Game.STATICS.RESOURCE_PREFAB_CONSTANT_PATHS.GetShamanBar()
                    .GetComponent<WizardBossBar>();
                // Set on the bar obtained from GetShamanBar so that its own Start skips this
                // branch.
                intialisedBar.intialisedForForthWorld = true;
                Destroy(gameObject);
            }
        }

        PlayerScript.AddOnLevelEnd(OnLevelEnd);
    }

    public void Update()
    {
        UITimer.KillTimer();

        float normTime = PlayerScript.timerNormTime;
        UpdateHealthBarSize(normTime);

        if (normTime > 0.99f)
        {
            logo.sprite = logoOnWin;
        }

        if (wizardBossPercentage.Count != 0)
        {
            // Only the head is checked and at most one entry is removed per frame, so entries must
            // be ordered by ascending percentageForTrigger.
            if (normTime > wizardBossPercentage[0].percentageForTrigger)
            {
                wizardBossPercentage[0].oneTimeAnim.gameObject.SetActive(true);
                wizardBossPercentage.RemoveAt(0);
            }
        }
    }

    public void UpdateHealthBarSize(float normSize)
    {
        // Example: an original y scale of 2 at local y 1 gives a bottom of 0; normSize 0.25 then
        // gives a scale of 0.5 centred at 0.25, so the bottom stays at 0.
        normSize = Mathf.Clamp01(normSize);
        float newSize = originalScale.y * normSize;
        nomNomHealthBar.transform.SetYScale(newSize);
        nomNomHealthBar.transform.SetLocalY(originalBottomLocalY + newSize / 2);
    }

   
}
