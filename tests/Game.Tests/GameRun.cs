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
            // The bunny pool and the flag prefabs are made once per program; a fresh engine needs them made again.
            BunnyManager.intialised = false;
            FlagManager.flagPrefabs = null;
            // The bottom bar's slide moves the minimap window; a new program starts with the bar in place.
            MiniMapBounds.offset = 0;
            // Giants list themselves in Start and leave in OnDestroy, which a reset engine never sends.
            GiantController.orderedAtStartGiants = null;
            // So are the sound pools (each Intialize runs once, while its pool is null): their sources died with the engine.
            foreach (Type t in typeof(Game.Audio.AudioManager).Assembly.GetTypes())
                if (t.Namespace == "Game.Audio" && t.GetField("audioPool") is System.Reflection.FieldInfo pool && pool.IsStatic)
                    pool.SetValue(null, null);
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
