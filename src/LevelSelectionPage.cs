/*
 * Represents one page of the level book. Its normPos setter clamps to 0..1, places the page using
 * the book's GetYFromNorm, and deactivates it at or above .999, so fully hidden pages stop
 * updating. Awake gives a page that has levels its own level list UI. The page's lock state
 * follows its first level.
 */
using System.Collections.Generic;
using Game.Audio;
using UnityEngine;

public class LevelSelectionPage : MonoBehaviour
{
    public string pageID;
    public List<string> levels;
    public LevelSelectionWorldButton belongingButton;
    LevelSelectionBook levelSelectionBook;
    LevelSelectionLevelSelector levelSelector;
    [HideInInspector] public float _normPos;
    public float normPos
    {
        get
        {
            return _normPos;
        }
        set
        {
            _normPos = Mathf.Clamp01(value);
            transform.SetY(levelSelectionBook.GetYFromNorm(_normPos));
            gameObject.SetActive(normPos < .999f);
        }
    }

    void Awake()
    {
        levelSelectionBook = GetComponentInParent<LevelSelectionBook>();
        if (levels.Count != 0)
        {
            GetComponent<LevelSelectionHelper>().UpdateFirstLevel();
            GameObject newLvlPageUIParent = Instantiate(levelSelectionBook.levelSelectionPage, transform);
            newLvlPageUIParent.transform.localPosition = Vector3.zero;
            levelSelector = newLvlPageUIParent.GetComponentInChildren<LevelSelectionLevelSelector>(true);
            // The selector shares this same list instance, so indices match. The list is assigned
            // before the clone is activated, which matters when the template is inactive, because
            // the selector's Awake reads it.
            levelSelector.levels = levels;
            newLvlPageUIParent.gameObject.SetActive(true);
        }
    }

    public void SetWorldButton(LevelSelectionWorldButton worldButton)
    {
        if (Unlocked())
        {
            worldButton.Unlock();
        }
        else
        {
            worldButton.Lock();
        }
    }

    public void OpenLevelPage()
    {
        if (Unlocked())
        {
            levelSelectionBook.SetPage(pageID);
            OtherSFX.PlayUIWorldChoiceButton();
        }
        else
        {
            OtherSFX.PlayNoMoney(transform.position.x);
        }
    }

    public bool Unlocked()
    {
        // A page with no levels counts as locked.
        if(levels.Count > 0)
            return LevelManager.GetLevel(levels[0]).Unlocked();
        return false;
    }
}
