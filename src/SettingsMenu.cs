using UnityEngine;

/// <summary>
/// Shows and hides the settings panel of the scene's settings menu from anywhere.
/// </summary>
public class SettingsMenu : MonoBehaviour
{
    public static SettingsMenu instance;

    public GameObject settingsPanel;

    void Awake()
    {
        instance = this;
        settingsPanel.SetActive(false);
    }

    public static void ShowSettingsMenu()
    {
        SetState(true);
    }

    public static void HideSettingsMenu()
    {
        SetState(false);
    }

    public static void ToggleSettingsMenu()
    {
        if (instance)
        {
            SetState(!instance.settingsPanel.activeSelf);
        }
    }

    /// <summary>
    /// Does nothing in a scene without a settings menu.
    /// </summary>
    static void SetState(bool shown)
    {
        if (instance)
        {
            instance.settingsPanel.SetActive(shown);
        }
    }
}
