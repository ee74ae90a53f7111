// The host's input script: one command a line, `<seconds> <command> [arguments]`, run when the game's unscaled time
// reaches <seconds> (frames are stepped until then). Commands: key|down|up KEYCODE, type TEXT, click X Y,
// drag X1 Y1 X2 Y2 (Mouse0 at world points), wheel DELTA, press NAME [N], slide NAME VALUE, enter NAME TEXT (the uGUI
// control on the object of that name, the first or press's Nth in the dump's order; a name not there is said and
// passed over), dump, quit. Lines starting with # are comments. The run ends at Application.Quit, quit, or the end of
// the script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public class Script
    {
        readonly TextReader input;
        readonly float start;

        // Times in the script count from start (the program's start, or a test's).
        public Script(TextReader input, float start = 0) { this.input = input; this.start = start; }

        public void Run()
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                float at = start + Number(parts[0]);
                while (Time.unscaledTime < at && !Engine.QuitRequested)
                    Engine.Step();
                if (Engine.QuitRequested)
                    break;
                Console.WriteLine("[" + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + "s] > " + line.Substring(parts[0].Length).Trim());
                if (!Do(parts[1], parts.Length > 2 ? parts[2] : ""))
                    break;
            }
            Engine.Step();
            Console.WriteLine("[" + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + "s] end" + (Engine.QuitRequested ? " (Application.Quit)" : ""));
        }

        bool Do(string command, string rest)
        {
            string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "key": Engine.KeyDown(Key(rest)); Engine.Step(); Engine.KeyUp(Key(rest)); break;
                case "down": Engine.KeyDown(Key(rest)); break;
                case "up": Engine.KeyUp(Key(rest)); break;
                case "type": Engine.Type(rest); break;
                case "click": Click(Number(args[0]), Number(args[1])); break;
                case "drag": Drag(Number(args[0]), Number(args[1]), Number(args[2]), Number(args[3])); break;
                case "wheel": Wheel(Number(args[0])); break;
                case "press": Press(args[0], args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 1); break;
                case "slide": Slide(args[0], Number(args[1])); break;
                case "enter": Enter(rest); break;
                case "dump": Dump.Print(Console.Out); break;
                case "quit": return false;
                default: Console.Error.WriteLine("unknown command: " + command); break;
            }
            return true;
        }

        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name.Trim(), true); }

        static void MoveTo(float x, float y)
        {
            Camera camera = Camera.main;
            Engine.MouseMove(camera ? camera.WorldToScreenPoint(new Vector3(x, y, 0)) : new Vector3(x, y, 0));
            Engine.Step();
        }

        static void Click(float x, float y)
        {
            MoveTo(x, y);
            Engine.MouseDown(0);
            Engine.Step();
            Engine.MouseUp(0);
            Engine.Step();
        }

        static void Drag(float x1, float y1, float x2, float y2)
        {
            MoveTo(x1, y1);
            Engine.MouseDown(0);
            Engine.Step();
            for (int i = 1; i <= 10; i++)
                MoveTo(Mathf.Lerp(x1, x2, i / 10f), Mathf.Lerp(y1, y2, i / 10f));
            Engine.MouseUp(0);
            Engine.Step();
        }

        // The scroll delta of one frame (Input.mouseScrollDelta, the "Mouse ScrollWheel" axis), given on the next frame
        // with a physics step, so that what reads it in FixedUpdate (the camera) sees it too.
        static void Wheel(float delta)
        {
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime > Time.time + Engine.FrameDeltaTime * Time.timeScale + 1e-6f)
                Engine.Step();
            Engine.Scroll(delta);
            Engine.Step();
        }

        // The loaded scenes' root objects, then those kept across loads: the order the dump lists them in.
        static IEnumerable<Transform> Roots()
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
                foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                    yield return root.transform;
            foreach (Transform t in Dump.KeptRoots())
                yield return t;
        }

        // The nth (from 1) active control of that type and name in the dump's order; null, said in one line, if none.
        static T Control<T>(string name, int n = 1) where T : Component
        {
            int left = n;
            foreach (Transform root in Roots())
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    T control = t.name == name ? t.GetComponent<T>() : null;
                    if (control && --left == 0)
                        return control;
                }
            Console.WriteLine("no active " + typeof(T).Name + " named " + name + (n > 1 ? " number " + n : ""));
            return null;
        }

        static void Press(string name, int n)
        {
            UnityEngine.UI.Button button = Control<UnityEngine.UI.Button>(name, n);
            if (!button)
                return;
            if (button.IsInteractable())
                button.onClick.Invoke();
            else
                Console.WriteLine(name + " is not interactable");
        }

        static void Slide(string name, float value)
        {
            Slider slider = Control<Slider>(name);
            if (slider)
                slider.value = value;
        }

        static void Enter(string rest)
        {
            int space = rest.IndexOf(' ');
            InputField field = Control<InputField>(space < 0 ? rest : rest.Substring(0, space));
            if (!field)
                return;
            field.text = space < 0 ? "" : rest.Substring(space + 1);
            field.onEndEdit.Invoke(field.text);
        }
    }
}
