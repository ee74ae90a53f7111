// The plain renderer: prints the loaded scenes with their active objects, positions, texts, sprites and playing sounds,
// and how an object is drawn where that differs from plain (switched off, tinted, faded, scaled, a text's font size).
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
                line.Append(" sprite=").Append(sprite.sprite.name);
            Text text = t.GetComponent<Text>();
            if (text && text.enabled)
            {
                line.Append(" text=\"").Append(text.text).Append('"');
                // A font size other than the default 14.
                if (text.fontSize != 14)
                    line.Append(" fontSize=").Append(text.fontSize);
            }
            Slider slider = t.GetComponent<Slider>();
            if (slider)
                line.Append(" value=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            TextMesh mesh = t.GetComponent<TextMesh>();
            if (mesh)
                line.Append(" text=\"").Append(mesh.text).Append('"');
            foreach (AudioSource source in t.GetComponents<AudioSource>())
                if (source.isPlaying && source.clip)
                    line.Append(" playing=").Append(source.clip.name);
            Look(line, t, sprite);
            output.WriteLine(line);
            foreach (Transform child in t)
                Print(output, child, depth + 1);
        }

        // How it is drawn, where that differs from plain: a UI graphic switched off, a UI graphic or sprite tinted, an
        // alpha below 1 (a canvas group's, a UI graphic's, a sprite's or a mesh's material's; below 0 drawn as 0), a
        // scale other than 1.
        static void Look(StringBuilder line, Transform t, SpriteRenderer sprite)
        {
            Graphic graphic = t.GetComponent<Graphic>();
            Color? tint = graphic ? graphic.color : sprite ? sprite.color : (Color?)null;
            if (graphic && !graphic.enabled)
                line.Append(" off");
            else if (tint.HasValue && (tint.Value.r != 1 || tint.Value.g != 1 || tint.Value.b != 1))
                line.Append(" color=").Append(Format(tint.Value));
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            MeshRenderer mesh = t.GetComponent<MeshRenderer>();
            float alpha = group ? group.alpha : graphic ? graphic.color.a : sprite ? sprite.color.a : mesh && mesh.sharedMaterial ? mesh.sharedMaterial.color.a : 1;
            if (alpha < 1)
                line.Append(" alpha=").Append(Mathf.Max(alpha, 0).ToString("0.##", CultureInfo.InvariantCulture));
            Vector3 scale = t.localScale;
            if (scale.x != 1 || scale.y != 1)
                line.Append(" scale=").Append(Format(scale));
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
