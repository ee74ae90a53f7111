using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
            // Nor does it start in a cinematic's cut-off (which holds back the population alert).
            ActionCutoff.cutOffTill = 0;
            // Nor in a scene transition (a reset engine's clock starts at 0 again).
            TransitionsManager.transitioningTill = 0;
            // Nor has it played a two-player match (an earlier test's match time, or the 0 of a program that has not,
            // within the first 3 s of a reset clock, would make the end screen a two-player one).
            MultiplayerManager.timeOfLastMultiplayerActive = float.NegativeInfinity;
            // The sound pools are made once too (each Intialize runs while its pool is null): their sources died with the engine.
            foreach (Type t in typeof(Game.Audio.AudioManager).Assembly.GetTypes())
                if (t.Namespace == "Game.Audio" && t.GetField("audioPool") is FieldInfo pool && pool.IsStatic)
                    pool.SetValue(null, null);
            // Objects join static lists (Pit.instances, GiantController.orderedAtStartGiants...) in Awake/Start and leave
            // in OnDestroy, which a reset engine never sends: a new program starts with them empty.
            foreach (Type t in typeof(PlayerScript).Assembly.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                        ((IList)f.GetValue(null))?.Clear();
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
