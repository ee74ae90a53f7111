// Stand-in for the Unity engine API: the Engine's scenes (built by registered builders) and Resources (registered
// prefab builders, blank placeholder assets) — our own host class, not Unity. Plain .NET code, not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        // ----- scenes -----

        static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> s_SceneOrder = new List<string>();
        internal static readonly List<SceneData> LoadedScenes = new List<SceneData>();
        internal static SceneData ActiveScene { get { return s_ActiveScene; } }
        static SceneData s_ActiveScene;
        static SceneData s_DontDestroyScene;
        static SceneData s_BuildingScene;
        static List<GameObject> s_BuildCreated = new List<GameObject>();

        sealed class SceneRequest
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        static readonly List<SceneRequest> s_SceneRequests = new List<SceneRequest>();

        static void ResetScenes()
        {
            foreach (SceneData d in LoadedScenes) d.isLoaded = false;
            LoadedScenes.Clear();
            s_SceneRequests.Clear();
            s_BuildingScene = null;
            s_BuildCreated = new List<GameObject>();
            SceneData first = new SceneData();
            first.name = "";
            first.buildIndex = -1;
            first.isLoaded = true;
            LoadedScenes.Add(first);
            s_ActiveScene = first;
            s_DontDestroyScene = new SceneData();
            s_DontDestroyScene.name = "DontDestroyOnLoad";
            s_DontDestroyScene.buildIndex = -1;
            s_DontDestroyScene.isLoaded = true;
        }

        internal static int SceneBuilderCount { get { return s_SceneOrder.Count; } }

        internal static string SceneNameOf(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < s_SceneOrder.Count ? s_SceneOrder[buildIndex] : "#" + buildIndex;
        }

        internal static void SetActiveScene(SceneData d)
        {
            SceneData old = s_ActiveScene;
            s_ActiveScene = d;
            if (!ReferenceEquals(old, d)) SceneManager.FireActiveSceneChanged(new Scene(old), new Scene(d));
        }

        internal static List<GameObject> RootsOf(SceneData d)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && ReferenceEquals(go.m_Scene, d)) roots.Add(go);
            return roots;
        }

        internal static int RootSiblingIndex(GameObject go)
        {
            return RootsOf(go.m_Scene).IndexOf(go);
        }

        internal static void RootUnparented(GameObject go, SceneData scene)
        {
            go.m_Scene = scene ?? s_ActiveScene;
        }

        internal static AsyncOperation RequestSceneLoad(string name, LoadSceneMode mode)
        {
            if (name == null || !s_SceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            SceneRequest r = new SceneRequest();
            r.name = name;
            r.mode = mode;
            r.op = new AsyncOperation();
            s_SceneRequests.Add(r);
            return r.op;
        }

        // Carries out the loads asked for before this frame (a held one, allowSceneActivation false, holds the rest).
        static void ProcessSceneRequests()
        {
            int n = s_SceneRequests.Count;
            for (int i = 0; i < n && s_SceneRequests.Count > 0; i++)
            {
                SceneRequest r = s_SceneRequests[0];
                if (!r.op.allowSceneActivation)
                {
                    r.op.m_Progress = 0.9f;
                    break;
                }
                s_SceneRequests.RemoveAt(0);
                LoadNow(r);
            }
        }

        static void LoadNow(SceneRequest r)
        {
            if (r.mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_GameObjects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !ReferenceEquals(go.m_Scene, s_DontDestroyScene))
                        DestroyNow(go, false);
                foreach (SceneData old in LoadedScenes.ToArray())
                {
                    old.isLoaded = false;
                    SceneManager.FireSceneUnloaded(new Scene(old));
                }
                LoadedScenes.Clear();
                Time.s_LevelLoadTime = Time.s_Time;
            }
            SceneData d = new SceneData();
            d.name = r.name;
            d.buildIndex = s_SceneOrder.IndexOf(r.name);
            d.isLoaded = true;
            LoadedScenes.Add(d);
            if (r.mode == LoadSceneMode.Single) SetActiveScene(d);

            SceneData outerScene = s_BuildingScene;
            List<GameObject> outerCreated = s_BuildCreated;
            s_BuildingScene = d;
            s_BuildCreated = new List<GameObject>();
            List<GameObject> created = s_BuildCreated;
            try
            {
                s_SceneBuilders[r.name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_BuildingScene = outerScene;
                s_BuildCreated = outerCreated;
            }
            foreach (GameObject go in created) go.m_WakePending = false;
            s_Version++;
            foreach (GameObject go in created)
                if (!go.m_Destroyed && go.activeInHierarchy) WakeObject(go);
            r.op.Complete();
            SceneManager.FireSceneLoaded(new Scene(d), r.mode);
        }

        internal static AsyncOperation UnloadScene(SceneData d)
        {
            if (d == null || !d.isLoaded || !LoadedScenes.Contains(d))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            if (LoadedScenes.Count == 1)
            {
                Debug.LogError("Unloading the last loaded scene is not supported.");
                return null;
            }
            foreach (GameObject go in RootsOf(d)) DestroyNow(go, false);
            d.isLoaded = false;
            LoadedScenes.Remove(d);
            if (ReferenceEquals(s_ActiveScene, d)) SetActiveScene(LoadedScenes[0]);
            SceneManager.FireSceneUnloaded(new Scene(d));
            // The unload, its events and a completed operation all happen before this returns,
            // whereas Unity's SceneManager.UnloadSceneAsync finishes on a later frame.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        // ----- Resources -----

        static readonly Dictionary<string, Action<GameObject>> s_PrefabBuilders = new Dictionary<string, Action<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly List<string> s_PrefabOrder = new List<string>();
        static readonly Dictionary<string, GameObject> s_PrefabCache = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_AssetCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, int> s_AssetCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        static void ResetResources()
        {
            foreach (GameObject p in s_PrefabCache.Values) MarkTreeDestroyed(p);
            foreach (Object a in s_AssetCache.Values) a.m_Destroyed = true;
            s_PrefabCache.Clear();
            s_AssetCache.Clear();
        }

        static void MarkTreeDestroyed(GameObject go)
        {
            MarkDestroyed(go);
            foreach (Transform c in go.m_Transform.m_Children) MarkTreeDestroyed(c.m_GameObject);
        }

        static string NormalizePath(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim().Trim('/');
        }

        static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        static GameObject GetPrefab(string path)
        {
            GameObject cached;
            if (s_PrefabCache.TryGetValue(path, out cached) && !cached.m_Destroyed) return cached;
            Action<GameObject> build;
            if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
            GameObject root;
            s_PrefabBuildDepth++;
            try
            {
                root = new GameObject(LastPart(path));
                s_PrefabCache[path] = root;
                try { build(root); }
                catch (Exception e) { Debug.LogException(e); }
            }
            finally
            {
                s_PrefabBuildDepth--;
            }
            return root;
        }

        internal static Object LoadResource(string path, System.Type type)
        {
            string p = NormalizePath(path);
            if (type == null) type = typeof(Object);
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                GameObject prefab = GetPrefab(p);
                if (prefab == null)
                {
                    Debug.LogWarning("Resources.Load: no prefab registered at '" + p + "'");
                    return null;
                }
                if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                return prefab.GetComponent(type);
            }
            // Any type that is not a prefab or component type gives a blank asset, made and cached
            // for whatever path is asked, registered or not. Unity's Resources.Load gives null
            // when nothing is stored at that path.
            return Placeholder(type, p, LastPart(p));
        }

        static Object Placeholder(System.Type type, string key, string name)
        {
            System.Type concrete = ConcreteAssetType(type);
            if (concrete == null)
            {
                Debug.LogWarning("Resources: can't make a " + type.Name + " for '" + key + "'");
                return null;
            }
            string k = concrete.FullName + "|" + key;
            Object asset;
            if (s_AssetCache.TryGetValue(k, out asset) && !asset.m_Destroyed) return asset;
            asset = CreateBlank(concrete);
            asset.name = name;
            asset.m_IsAsset = true;
            s_AssetCache[k] = asset;
            return asset;
        }

        static System.Type ConcreteAssetType(System.Type type)
        {
            if (!type.IsAbstract) return type;
            foreach (System.Type t in type.Assembly.GetTypes())
                if (!t.IsAbstract && type.IsAssignableFrom(t) && !t.ContainsGenericParameters) return t;
            return null;
        }

        internal static Object[] LoadAllResources(string folder, System.Type type)
        {
            string f = NormalizePath(folder);
            if (type == null) type = typeof(Object);
            List<Object> result = new List<Object>();
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                foreach (string path in s_PrefabOrder)
                {
                    if (f.Length > 0 && !path.StartsWith(f + "/", StringComparison.OrdinalIgnoreCase)) continue;
                    GameObject prefab = GetPrefab(path);
                    if (prefab == null) continue;
                    if (type == typeof(GameObject) || type == typeof(Object)) result.Add(prefab);
                    else
                    {
                        Component c = prefab.GetComponent(type);
                        if (c != null) result.Add(c);
                    }
                }
                if (result.Count > 0 || type != typeof(Object)) return ToTyped(result, type);
            }
            if (type == typeof(Object)) return result.ToArray();
            int count;
            // A folder with no registered count yields 8 blank assets. For folder "Icons" these
            // are named Icons_0 to Icons_7 and keyed "Icons/Icons_0" and so on. Unity's
            // Resources.LoadAll returns only assets that exist, an empty array when there are
            // none.
            if (!s_AssetCounts.TryGetValue(f, out count)) count = 8;
            for (int i = 0; i < count; i++)
            {
                string name = f + "_" + i;
                Object a = Placeholder(type, f + "/" + name, name);
                if (a != null) result.Add(a);
            }
            return ToTyped(result, type);
        }

        static Object[] ToTyped(List<Object> list, System.Type type)
        {
            Object[] arr = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++) arr[i] = list[i];
            return arr;
        }
    }
}
