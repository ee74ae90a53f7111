/*
 * Builds a scrolling vertical list of level entries for one page and tracks which entry is
 * selected. Awake clones the levelSelection template once per name in levels, offsets each clone
 * by yDeltaBetweenLevelSelectors, and records the scroll bounds. SetLevel sets target heights for
 * the list and the arrow. Update eases both toward those targets each frame and applies arrow
 * keys, W/S and mouse wheel scrolling. Selecting an unlocked level also hands it to levelWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Audio;
using UnityEngine;

public class LevelSelectionLevelSelector : MonoBehaviour
{
    public GameObject levelSelection;
    public Transform lvlList, levelArrow;
    [HideInInspector] public RectTransform[] levelSelectors;
    [HideInInspector] public LevelSelectionLevel[] questBookLevels;
    [HideInInspector] public LevelSelectionPage belongingPage;
    public List<string> levels;
    public float yDeltaBetweenLevelSelectors = -5;
    public LevelWindow levelWindow;
    private int currentLevel;
    float listTargetYPos, arrowTargetYPos;
    public float scrollSpeedMulti = .1f;
    public float scrollingOffset;
    public Bound1D listBound;

    public void Awake()
    {
        currentLevel = 0;
        belongingPage = GetComponentInParent<LevelSelectionPage>();
        // The template is hidden so that only its clones show.
        levelSelection.SetActive(false);
        questBookLevels = new LevelSelectionLevel[levels.Count];
        levelSelectors = new RectTransform[levels.Count];
        // The arrow is parented to the list so that it scrolls with the entries.
        levelArrow.transform.SetParent(lvlList);
        for (int i = 0; i < levels.Count; i++)
        {
            GameObject levelSelector = Instantiate(levelSelection, lvlList);
            levelSelectors[i] = (RectTransform)levelSelector.transform;
            questBookLevels[i] = levelSelector.GetComponentInChildren<LevelSelectionLevel>(true);
            questBookLevels[i].levelName = levels[i];
            // Example: with the default of -5, the entry at index 3 sits 15 units below the first.
            questBookLevels[i].transform.localPosition += Vector3.up * yDeltaBetweenLevelSelectors * i;
            levelSelector.SetActive(true);
        }
        if (levels.Count != 0)
        {
            questBookLevels[questBookLevels.Length - 1].useBossIndicator = true;
        }
        SetToTarget();
        // Update and SetLevel are called directly so that positions and selection apply before the
        // first frame.
        Update();
        SetLevel(0);
        // Example: a last entry at -15 gives a bound of 0 to 15, the range the list's height may
        // take.
        listBound = new Bound1D(0, -levelSelectors[levelSelectors.Length - 1].transform.localPosition.y);
    }

    void Start()
    {
        Update();
        SetLevel(0);
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Reapplies the selection two frames later, recomputing targets from the entry positions
        // at that point.
        SetLevel(currentLevel);
    }

    public void OnEnable()
    {
        // Restores the selection's targets whenever the page is shown again.
        SetLevel(currentLevel);
    }
    

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            DownLevel();
        }
        if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            UpLevel();
        }
        RectTransform lvlListTransform = (RectTransform)lvlList.transform;
        // Lerping by deltaTime * 20 closes about a third of the remaining gap per frame at 60
        // frames per second, giving an eased approach.
        Vector2 levelSelectTargetPosition = new Vector2(lvlListTransform.localPosition.x, Mathf.Lerp(lvlListTransform.localPosition.y, listTargetYPos + scrollingOffset, Time.deltaTime * 20));
        levelSelectTargetPosition.y = listBound.ClampInBound(levelSelectTargetPosition.y);
        lvlListTransform.localPosition = levelSelectTargetPosition;

        levelArrow.localPosition = new Vector3(levelArrow.localPosition.x, Mathf.Lerp(levelArrow.localPosition.y, arrowTargetYPos, Time.deltaTime * 20), -.4f);
        scrollingOffset += Input.mouseScrollDelta.y * scrollSpeedMulti;
        // Keeps the target plus offset inside listBound; for example, a bound of 0..15 with a
        // target of 5 allows offsets from -5 to 10.
        scrollingOffset = Mathf.Clamp(scrollingOffset, listBound.min - listTargetYPos, listBound.max - listTargetYPos);
    }

    public void SetToTarget()
    {
        RectTransform lvlListTransform = (RectTransform)lvlList.transform;
        lvlListTransform.localPosition = new Vector2(lvlListTransform.localPosition.x, listTargetYPos);
        levelArrow.localPosition = new Vector3(levelArrow.localPosition.x, arrowTargetYPos, -.4f);
    }

    public void DownLevel()
    {
        SetLevel(currentLevel + 1);
        OtherSFX.PlayUIButton();
    }

    public void UpLevel()
    {
        SetLevel(currentLevel - 1);
        OtherSFX.PlayUIButton();
    }

    public bool SetLevel(string lvl)
    {
        // Matches by prefix; returns false and changes nothing when no name matches.
        int found = levels.FindIndex(x => x.StartsWith(lvl));
        if (found < 0)
            return false;
        SetLevel(found);
        return true;
    }

    public void SetLevel(int index)
    {
        // With no levels, only the index is stored, and OnEnable and LateStart later replay it.
        if (levels.Count == 0)//There are no levels, page is probably in development
        {
            currentLevel = index;
            return;
        }

        index = GameMath.WrapIndex(index, levels.Count);
        LevelManager.Level retrLvl = LevelManager.GetLevel(levels[index]);
        // A locked target leaves the selection unchanged, so Up and Down stop at a locked level,
        // though their click sound still plays.
        if (!retrLvl.Unlocked())
        {
            return;
        }

        questBookLevels[currentLevel].UnSelected();
        currentLevel = index;
        questBookLevels[currentLevel].Selected();

        levelWindow.SetLevelInstance(retrLvl);

        RectTransform newLevelRect = levelSelectors[index];

        float newLevelY = newLevelRect.transform.localPosition.y;
        float yMaxDistance = ((RectTransform)transform).rect.height / 2 - 3;
        arrowTargetYPos = newLevelY;
        // The list target stays within yMaxDistance of the negated entry height, which keeps the
        // selected entry inside the window. For example, a height of 20 gives 7, so an entry at
        // -15 puts the target between 8 and 22. The scroll offset is folded in, then reset.
        listTargetYPos = Mathf.Clamp(listTargetYPos + scrollingOffset, -arrowTargetYPos - yMaxDistance, -arrowTargetYPos + yMaxDistance);
        scrollingOffset = 0;
    }
}
