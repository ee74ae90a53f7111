// The plain renderer: prints the loaded scenes with their active objects, positions, texts (their font size when not
// the default), sprites (their tint when not white), faded groups and playing sounds.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Dump
    {
        public static void Print(TextWriter output)
        {
            output.WriteLine("timeScale " + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture));
            // The player's gold while a level runs (the game shows it on its bottom bar).
            if (PlayerScript.instance)
                output.WriteLine("gold " + PlayerScript.currentGold.ToString("0.##", CultureInfo.InvariantCulture));
            // The sky (the camera's background) and the world's tint while a day/night control colours them.
            if (DayNightControl.instance && Camera.main)
                output.WriteLine("sky " + Format(Camera.main.backgroundColor) + " tint " + Format(DayNightControl.currentTint));
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                output.WriteLine("scene " + scene.name);
                foreach (GameObject root in scene.GetRootGameObjects())
                    Print(output, root.transform, 1);
            }
            bool kept = false;
            foreach (Transform t in KeptRoots())
            {
                if (!kept)
                    output.WriteLine("scene DontDestroyOnLoad");
                kept = true;
                Print(output, t, 1);
            }
        }

        // The root objects kept across scene loads (audio manager, transition, mute button), listed after the scenes, as
        // the editor lists them.
        public static IEnumerable<Transform> KeptRoots()
        {
            foreach (Transform t in Object.FindObjectsOfType<Transform>())
                if (t.parent == null && t.gameObject.scene.name == "DontDestroyOnLoad")
                    yield return t;
        }

        static void Print(TextWriter output, Transform t, int depth)
        {
            if (!t.gameObject.activeSelf)
                return;
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name).Append(' ').Append(Format(t.position));
            SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
            if (sprite && sprite.enabled && sprite.sprite)
            {
                line.Append(" sprite=").Append(sprite.sprite.name);
                // A tint or fade (the sprite's colour, when not plain white).
                if (sprite.color != Color.white)
                    line.Append(" color=").Append(Format(sprite.color)).Append(" alpha=").Append(sprite.color.a.ToString("0.##", CultureInfo.InvariantCulture));
            }
            Text text = t.GetComponent<Text>();
            if (text && text.enabled)
            {
                line.Append(" text=\"").Append(text.text).Append('"');
                // A font size other than the default 14.
                if (text.fontSize != 14)
                    line.Append(" fontSize=").Append(text.fontSize);
            }
            // How far a faded group (a hover bubble) shows.
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group)
                line.Append(" alpha=").Append(group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
            Slider slider = t.GetComponent<Slider>();
            if (slider)
                line.Append(" value=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            TextMesh mesh = t.GetComponent<TextMesh>();
            if (mesh)
                line.Append(" text=\"").Append(mesh.text).Append('"');
            foreach (AudioSource source in t.GetComponents<AudioSource>())
                if (source.isPlaying && source.clip)
                    line.Append(" playing=").Append(source.clip.name);
            output.WriteLine(line);
            foreach (Transform child in t)
                Print(output, child, depth + 1);
        }

        static string Format(Color c)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", c.r, c.g, c.b);
        }

        static string Format(Vector3 p)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y);
        }
    }
}
