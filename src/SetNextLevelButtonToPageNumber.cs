using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Used in prefab
/// 
/// Automatically sets the next level button to the proper lesson number, 
/// based on previous number in prefab
/// </summary>

public class SetNextLevelButtonToPageNumber : MonoBehaviour
{
    [HideInInspector]
    public GuidePage guidePage;
	void Start ()
    {
        this.guidePage = this.GetComponentInParent<GuidePage>();
        if(guidePage)
        {
            // The index is the page's order among the manager's child pages.
            int index = guidePage.guideManager.GetIndexOfPage(this.guidePage);
            Text thisText = this.GetComponent<Text>();
            // The total of 5 is fixed and does not follow the number of pages.
            thisText.text = "Next " + index + "/" + "5";
        }
    }
}
