using UnityEngine;

public class SettingsInStartScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The children are shown or hidden depending on whether a level selection book instance
        // exists.
        transform.SetChildrenState(LevelSelectionBook.instance);
    }
}
