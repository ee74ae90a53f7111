using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    // Starts the program as the host does (fresh engine, a PlayerPrefs file of the test's own) and runs an input script.
    public static class GameRun
    {
        public static string Start(string scene = "StartScreen", string prefsFile = null)
        {
            UnityEngine.Engine.Reset();
            UnityEngine.Engine.PlayerPrefsPath = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            UnityEngine.Engine.Reset();
            Host.Program.Boot(scene);
            UnityEngine.Engine.Step();
            return UnityEngine.Engine.PlayerPrefsPath;
        }

        // Runs `<seconds> <command>` lines (seconds counted from now) and returns what the host printed.
        public static string Script(string lines)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try { new Host.Script(new StringReader(lines), Time.unscaledTime).Run(); }
            finally { Console.SetOut(console); }
            return output.ToString();
        }
    }
}
