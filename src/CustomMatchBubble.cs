using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bubble of the custom-match menu that explains what to do with a match code. Drop shows it,
/// HideBubble removes it, SetExplenationText changes its message (e.g. when a code is not found).
/// </summary>
public class CustomMatchBubble : MonoBehaviour
{
    public static CustomMatchBubble instance;

    public GameObject bubble;
    public Text explenationText;

    void Awake()
    {
        instance = this;
        bubble.SetActive(false);
    }

    public static void Drop()
    {
        if (instance)
        {
            instance.bubble.SetActive(true);
        }
    }

    public static void HideBubble()
    {
        if (instance)
        {
            instance.bubble.SetActive(false);
        }
    }

    public static void SetExplenationText(string text)
    {
        if (instance && instance.explenationText)
        {
            instance.explenationText.text = text;
        }
    }
}
