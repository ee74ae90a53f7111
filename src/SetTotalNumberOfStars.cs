/*
 * Each LateUpdate writes LevelEnterButton's collected and maximum star counts as "collected/max"
 * into the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTotalNumberOfStars : MonoBehaviour
{
    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    void LateUpdate()
    {
        text.text = LevelEnterButton.totalNumberOfStars.ToString() + "/" + LevelEnterButton.maxNumberOfStars.ToString();
    }
}
