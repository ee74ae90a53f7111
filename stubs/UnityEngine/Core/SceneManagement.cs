// Stand-in for the Unity engine API: SceneManager, Scene, LoadSceneMode (scenes are built in code by registered builders).
// Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public int handle { get { return m_Data != null ? m_Data.handle : 0; } }
        public string name { get { return m_Data != null ? m_Data.name : null; } }
        /// <summary>
        /// The path is built from the name under one fixed folder, and is empty for a negative
        /// build index, unlike Unity, which gives each scene's real asset path.
        /// </summary>
        public string path { get { return m_Data != null && m_Data.buildIndex >= 0 ? "Assets/Scenes/" + m_Data.name + ".unity" : ""; } }
        public int buildIndex { get { return m_Data != null ? m_Data.buildIndex : -1; } }
        public bool isLoaded { get { return m_Data != null && m_Data.isLoaded; } }
        public int rootCount { get { return m_Data != null ? Engine.RootsOf(m_Data).Count : 0; } }

        public bool IsValid() { return m_Data != null; }

        public GameObject[] GetRootGameObjects()
        {
            if (m_Data == null || !m_Data.isLoaded) throw new ArgumentException("The scene is invalid.");
            return Engine.RootsOf(m_Data).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return ReferenceEquals(lhs.m_Data, rhs.m_Data); }
        public static bool operator !=(Scene lhs, Scene rhs) { return !ReferenceEquals(lhs.m_Data, rhs.m_Data); }
        public bool Equals(Scene other) { return this == other; }
        public override bool Equals(object other) { return other is Scene s && this == s; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // Each handler runs on its own: one that throws is logged and the others still run, as the frame goes on.
        internal static void FireSceneLoaded(Scene s, LoadSceneMode mode)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                try { handler(s, mode); } catch (System.Exception e) { Debug.LogException(e); }
        }

        // A fresh program has no handlers.
        internal static void ClearHandlers() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }
        internal static void FireSceneUnloaded(Scene s) { if (sceneUnloaded != null) sceneUnloaded(s); }
        internal static void FireActiveSceneChanged(Scene a, Scene b) { if (activeSceneChanged != null) activeSceneChanged(a, b); }

        public static int sceneCount { get { return Engine.LoadedScenes.Count; } }
        public static int sceneCountInBuildSettings { get { return Engine.SceneBuilderCount; } }

        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.SetActiveScene(scene.m_Data);
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= Engine.LoadedScenes.Count) throw new ArgumentException("Invalid scene index");
            return new Scene(Engine.LoadedScenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            // Only an exact name among loaded scenes matches here, unlike Unity, which also
            // accepts the scene's path as shown in the build settings, without the extension.
            foreach (SceneData d in Engine.LoadedScenes)
                if (d.name == name) return new Scene(d);
            return new Scene(null);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (SceneData d in Engine.LoadedScenes)
                if (d.buildIndex == buildIndex) return new Scene(d);
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestSceneLoad(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.RequestSceneLoad(Engine.SceneNameOf(sceneBuildIndex), mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestSceneLoad(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Engine.RequestSceneLoad(Engine.SceneNameOf(sceneBuildIndex), mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.UnloadScene(GetSceneByName(sceneName).m_Data); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Engine.UnloadScene(GetSceneByBuildIndex(sceneBuildIndex).m_Data); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Engine.UnloadScene(scene.m_Data); }
    }
}

namespace UnityEngine
{
    // One loaded scene (or the DontDestroyOnLoad scene).
    internal sealed class SceneData
    {
        static int s_NextHandle = 1;
        public readonly int handle = s_NextHandle++;
        public string name;
        public int buildIndex;
        public bool isLoaded;
    }
}
