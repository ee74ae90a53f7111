using UnityEngine;

/// <summary>
/// 
/// Represents a page in the guide
/// 
/// sets pages into position based on 
/// set normalized distance in GuideManager
/// 
/// </summary>
public class GuidePage : MonoBehaviour {

    public string pageID;
    [HideInInspector]
    public GuideManager guideManager;
    [HideInInspector]
    public float _normPos = 0;
    public float normPos
    {
        get
        {
            return this._normPos;
        }
        set
        {
            // The value is clamped, so Update can keep adding or subtracting without overshooting.
            _normPos = Mathf.Clamp01(value);
            // guideManager must be set by Awake before this setter runs.
            this.transform.SetY(guideManager.GetYFromNorm(_normPos));
            // The page disables itself once it is nearly fully off screen.
            this.gameObject.SetActive(normPos <0.999f);
        }
    }

    void Awake()
    {
        this.guideManager = this.GetComponentInParent<GuideManager>();
    }


    /// <summary>
    /// Public link
    /// </summary>
    public void OpenLevelPage()
    {
        this.guideManager.SetPage(this.pageID);
        Game.Audio.OtherSFX.PlayUIWorldChoiceButton();
    }
}
