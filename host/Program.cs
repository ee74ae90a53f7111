// The start: Unity's part, done by a short console program. It registers a builder for each scene the game loads by
// name, loads the first scene, steps frames at a fixed step and feeds the input of a script (see Script.cs).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    // Marks a static method that builds the scene(s) of these names.
    [AttributeUsage(AttributeTargets.Method)]
    public class SceneAttribute : Attribute
    {
        public readonly string[] names;
        // Or: the name of a static method of the same class that returns the names (a list read at registration).
        public string NamesFrom;
        public SceneAttribute(params string[] names) { this.names = names; }
    }

    public static class Program
    {
        public static string ServerAddress = "127.0.0.1";

        public static int Main(string[] args)
        {
            string scene = "StartScreen", scriptPath = null;
            Engine.PlayerPrefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bunny-castle-prefs");
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--scene": scene = args[++i]; break;
                    case "--prefs": Engine.PlayerPrefsPath = args[++i]; break;
                    case "--editor": Engine.IsEditor = true; break;
                    case "--edit": Engine.IsEditor = true; Engine.IsPlaying = false; break;
                    case "--server": ServerAddress = args[++i]; break;
                    case "--matchmaker": Multiplayer.SetMatchMaker(args[++i]); break;
                    default: scriptPath = args[i]; break;
                }
            }
            // Unity seeds Random differently at each start (the tests keep the reset engine's fixed seed).
            UnityEngine.Random.InitState(Environment.TickCount);
            Boot(scene);
            TextReader input = scriptPath == null ? Console.In : new StreamReader(scriptPath);
            new Script(input).Run();
            Engine.Shutdown();
            return 0;
        }

        // What Unity does at start: the scenes and the game's initialisers are in place, then the first scene loads.
        public static void Boot(string scene)
        {
            RegisterScenes();
            Engine.RunInitializers();
            // The game's server (statistics, recordings, high scores) is the one the setting names; ports as the game has them.
            StatisticsManager.ip_adrsess = ServerAddress;
            HighScoreScript.serverURL = new UriBuilder(HighScoreScript.serverURL) { Host = ServerAddress }.Uri.GetLeftPart(UriPartial.Authority);
            SceneManager.LoadScene(scene);
        }

        static void RegisterScenes()
        {
            foreach (MethodInfo method in typeof(Program).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                SceneAttribute scene = method.GetCustomAttribute<SceneAttribute>();
                if (scene == null)
                    continue;
                string[] names = scene.NamesFrom == null ? scene.names : (string[])method.DeclaringType.GetMethod(scene.NamesFrom, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
                foreach (string name in names)
                {
                    string sceneName = name;
                    Engine.RegisterScene(sceneName, () => method.Invoke(null, method.GetParameters().Length == 0 ? null : new object[] { sceneName }));
                }
            }
        }
    }
}
