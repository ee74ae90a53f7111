/*
 * Restarts the current level when R is held for 0.8 s of real time during play without pause,
 * showing progress as a radial fill. Releasing R drains the fill at the same rate, and the image
 * and label are hidden once it is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RestartShortcut : MonoBehaviour {

    const float holdTimeToSkip = 0.80f;

    float along;

    Image image;
    Text text;

    // Use this for initialization
    void Start() {
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update() {

        bool numPadDown = Input.GetKey(KeyCode.R) && PlayerScript.inGame && !PauseScript.Paused;
        float maxVal = numPadDown ? holdTimeToSkip : holdTimeToSkip;

        text.SetAlpha(numPadDown ? 1 : 0.4f);

        // Uses unscaled time so the hold still progresses when the time scale is 0.
        along = Mathf.MoveTowards(along, numPadDown ? 1 : 0, Time.unscaledDeltaTime / maxVal);

        image.fillAmount = along;

        // The reload is requested on every frame the fill stays full while R is held.
        if (along > 0.9999f && numPadDown) {

            if (PlayerScript.instance != null) {
                LevelManager.currentLevel.LoadLevel(true);
            }

        } else if (along < 0.001f) {
            image.enabled = false;
            text.enabled = false;
        } else {
            image.enabled = true;
            text.enabled = true;
        }
    }
}
