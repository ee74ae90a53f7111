/*
 * Represents one clickable entry in a level list. Start writes the level name and, for a locked
 * level, dims the text and disables the collider. It also creates medal, diamond and boss skull
 * icons measured from the right edge. OnRelease forwards the choice to the parent
 * LevelSelectionLevelSelector only when the entry lies within its visible area.
 */
using Game.STATICS;
using Game.Audio;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionLevel : BasicButton
{
    public const float distanceBetweenMedals = 1.2685f;
    [HideInInspector] public bool useBossIndicator;
    public string levelName;
    Text text;
    public Image skullIndicator;
    LevelSelectionLevelSelector questBookLevelSelector;
    RectTransform rectTrans;
    public override void Awake()
    {
        base.Awake();
        rectTrans = (RectTransform)transform;
        text = GetComponentInChildren<Text>(true);
    }
    void Start()
    {
        text.text = levelName;

        // Without its collider, a locked entry cannot be clicked.
        if (!LevelManager.GetLevel(levelName).Unlocked()){
            Color preColor = text.color;
            preColor.a = .3f;
            text.color = preColor;
            collider2D.enabled = false;
        }

        questBookLevelSelector = GetComponentInParent<LevelSelectionLevelSelector>();
        float xMax = rectTrans.rect.xMax;
        LevelManager.Level level = LevelManager.GetLevel(levelName);
        // Offsets are multiples of distanceBetweenMedals from the right edge: star1 sits at two
        // steps (2.537), star2 at one, star3 at zero, the diamond at three (3.8055) and the skull
        // at four (5.074).
        if (level.star1)
        {
            GetMiniMedal().transform.localPosition = new Vector3(xMax - 2.537f, 0, 0);
        }
        if (level.star2)
        {
            GetMiniMedal().transform.localPosition = new Vector3(xMax - distanceBetweenMedals, 0, 0);
        }
        if (level.star3)
        {
            GetMiniMedal().transform.localPosition = new Vector3(xMax, 0, 0);
        }
        if (level.starAll)
        {
            GetDimond().transform.localPosition = new Vector3(xMax - 3.8055f, 0, 0);
        }
        // Set for the last entry by the selector's Awake, which runs before this Start.
        if (useBossIndicator)
        {
            skullIndicator.gameObject.SetActive(true);
            skullIndicator.transform.localPosition = new Vector3(xMax - 5.074f, 0, 0);
        }
    }


    public Image GetMiniMedal()
    {
        // Each call creates a new image child, sized to half the sprite's bounds with its aspect
        // preserved.
        Image newImg = new GameObject("star1", typeof(RectTransform)).AddComponent<Image>();
        newImg.sprite = RESOURCE_PREFAB_CONSTANT_PATHS.GetMiniMedalSprite();
        newImg.rectTransform.SetParent(transform);
        newImg.preserveAspect = true;
        newImg.rectTransform.sizeDelta = newImg.sprite.bounds.size * .5f;
        return newImg;
    }
    public Image GetDimond()
    {
        Image newImg = new GameObject("star1", typeof(RectTransform)).AddComponent<Image>();
        newImg.sprite = RESOURCE_PREFAB_CONSTANT_PATHS.GetMiniDimondSprite();
        newImg.rectTransform.SetParent(transform);
        newImg.preserveAspect = true;
        newImg.rectTransform.sizeDelta = newImg.sprite.bounds.size * .5f;
        return newImg;
    }

    /// <summary>
    /// Every channel here is lower than in UnSelected, so the chosen entry reads darker.
    /// </summary>
    public void Selected()
    {
        text.color = new Color(107 / 255f, 57 / 255f, 50 / 255f);
    }

    public void UnSelected()
    {
        text.color = new Color(142 / 255f, 86 / 255f, 62 / 255f);
    }

    public override void OnRelease()
    {
        RectTransform canvasTransform = (RectTransform)questBookLevelSelector.transform;
        // Example: a selector 20 units tall accepts releases within 10.8 units of its center
        // vertically, so entries scrolled out of view ignore clicks.
        if (Mathf.Abs(transform.position.y - canvasTransform.position.y) < canvasTransform.sizeDelta.y / 2 + .8f)
        {
            questBookLevelSelector.SetLevel(levelName);
            OtherSFX.PlayUIButton();
            base.OnRelease();
        }
    }
}
