using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Engine
{
    // Records its lifecycle messages into a shared log.
    public class LifeLog : MonoBehaviour
    {
        public static List<string> log = new List<string>();
        public string id = "";

        void Awake() { log.Add(id + "Awake"); }
        void OnEnable() { log.Add(id + "OnEnable"); }
        void Start() { log.Add(id + "Start"); }
        void FixedUpdate() { log.Add(id + "FixedUpdate"); }
        void Update() { log.Add(id + "Update"); }
        void LateUpdate() { log.Add(id + "LateUpdate"); }
        void OnDisable() { log.Add(id + "OnDisable"); }
        void OnDestroy() { log.Add(id + "OnDestroy"); }
    }

    [Serializable]
    public class CopyData
    {
        public int x;
        public GameObject target;
    }

    // A component with every kind of field Instantiate must treat differently.
    public class CopyProbe : MonoBehaviour
    {
        public int pub = 1;
        [SerializeField] float priv = 1f;
        int hidden = 1;
        [NonSerialized] public int notSerialized = 1;
        public Dictionary<string, int> dict = new Dictionary<string, int>();
        public List<int> list = new List<int>();
        public CopyData data = new CopyData();
        public GameObject inside;
        public GameObject outside;
        public Transform self;
        public int awakeCount;

        public float Priv { get { return priv; } set { priv = value; } }
        public int Hidden { get { return hidden; } set { hidden = value; } }

        void Awake() { awakeCount++; }
    }

    public class Waiter : MonoBehaviour
    {
        public bool done;
        public bool nullResumed;
        public int pings;

        public IEnumerator WaitScaled(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            done = true;
        }

        public IEnumerator WaitNull()
        {
            yield return null;
            nullResumed = true;
        }

        void Ping() { pings++; }
    }

    // The stand-in's core: frame order, Instantiate copying, Destroy timing, coroutines, scenes, PlayerPrefs.
    public class CoreTests
    {
        [Fact]
        public void FrameOrderAndActivation()
        {
            UnityEngine.Engine.Reset();
            LifeLog.log.Clear();
            var go = new GameObject("a");
            go.AddComponent<LifeLog>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, LifeLog.log);

            UnityEngine.Engine.Step();
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate" }, LifeLog.log);

            // a disabled behaviour is woken but not started or updated until enabled
            LifeLog.log.Clear();
            var other = new GameObject("b").AddComponent<LifeLog>();
            other.id = "b";
            other.enabled = false;
            LifeLog.log.Clear();
            var off = new GameObject("c");
            off.SetActive(false);
            var late = off.AddComponent<LifeLog>();
            late.id = "c";
            Assert.Empty(LifeLog.log);
            off.SetActive(true);
            Assert.Equal(new[] { "cAwake", "cOnEnable" }, LifeLog.log);
            LifeLog.log.Clear();

            // frames end at 2/60 and 3/60 s: fixed steps at 0.02 and 0.04 s, one in each
            UnityEngine.Engine.RunFrames(2);
            Assert.DoesNotContain("bStart", LifeLog.log);
            Assert.Equal(new[] { "cStart", "FixedUpdate", "cFixedUpdate", "Update", "cUpdate", "LateUpdate", "cLateUpdate",
                                 "FixedUpdate", "cFixedUpdate", "Update", "cUpdate", "LateUpdate", "cLateUpdate" }, LifeLog.log);

            LifeLog.log.Clear();
            go.SetActive(false);
            Assert.Equal(new[] { "OnDisable" }, LifeLog.log);
            other.enabled = true;
            UnityEngine.Engine.Step();
            Assert.Contains("bStart", LifeLog.log);
            Assert.DoesNotContain("Update", LifeLog.log);
        }

        [Fact]
        public void InstantiateCopiesSerializedFieldsAndRemapsInsideTheTree()
        {
            UnityEngine.Engine.Reset();
            var outsider = new GameObject("outsider");
            UnityEngine.Engine.RegisterPrefab("Test/Probe", root =>
            {
                var child = new GameObject("child");
                child.transform.SetParent(root.transform);
                child.transform.localPosition = new Vector3(1, 2, 3);
                var p = root.AddComponent<CopyProbe>();
                p.pub = 5;
                p.Priv = 6f;
                p.Hidden = 7;
                p.notSerialized = 8;
                p.dict["k"] = 1;
                p.list.Add(9);
                p.data.x = 10;
                p.data.target = child;
                p.inside = child;
                p.outside = outsider;
                p.self = root.transform;
            });

            CopyProbe prefab = Resources.Load<CopyProbe>("Test/Probe");
            Assert.NotNull(prefab);
            Assert.Equal(0, prefab.awakeCount); // assets never wake
            Assert.Same(prefab, Resources.Load<CopyProbe>("Test/Probe"));

            CopyProbe copy = UnityEngine.Object.Instantiate(prefab);
            Assert.NotSame(prefab, copy);
            Assert.Equal("Probe(Clone)", copy.name);
            Assert.Equal(1, copy.awakeCount);
            Assert.Equal(5, copy.pub);
            Assert.Equal(6f, copy.Priv);
            Assert.Equal(1, copy.Hidden);          // private, not [SerializeField]: initializer value
            Assert.Equal(1, copy.notSerialized);   // [NonSerialized]
            Assert.Empty(copy.dict);               // dictionaries are not serialized
            Assert.Equal(new[] { 9 }, copy.list);
            Assert.NotSame(prefab.list, copy.list);
            Assert.NotSame(prefab.data, copy.data);
            Assert.Equal(10, copy.data.x);

            Transform copyChild = copy.transform.Find("child");
            Assert.NotNull(copyChild);
            Assert.NotSame(prefab.inside, copyChild.gameObject);
            Assert.Same(copyChild.gameObject, copy.inside);
            Assert.Same(copyChild.gameObject, copy.data.target);
            Assert.Same(copy.transform, copy.self);
            Assert.Same(outsider, copy.outside);
            Assert.Equal(new Vector3(1, 2, 3), copyChild.localPosition);

            // placed with a pose; the copy is a scene object the prefab is not
            GameObject placed = UnityEngine.Object.Instantiate(prefab.gameObject, new Vector3(4, 0, 0), Quaternion.identity);
            Assert.Equal(new Vector3(5, 2, 3), placed.transform.Find("child").position);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<CopyProbe>().Length);
        }

        [Fact]
        public void DestroyHappensAtEndOfFrame()
        {
            UnityEngine.Engine.Reset();
            LifeLog.log.Clear();
            var holder = new GameObject("holder");
            var parent = new GameObject("parent");
            parent.transform.SetParent(holder.transform);
            parent.AddComponent<LifeLog>().id = "p";
            var child = new GameObject("child");
            child.transform.SetParent(parent.transform);
            child.AddComponent<LifeLog>().id = "c";
            LifeLog.log.Clear();

            UnityEngine.Object.Destroy(parent);
            Assert.True(parent != null);
            Assert.Equal(1, holder.transform.childCount);
            Assert.Empty(LifeLog.log);

            UnityEngine.Engine.Step();
            Assert.True(parent == null);
            Assert.True(child == null);
            Assert.False(child.transform);
            Assert.Equal(0, holder.transform.childCount);
            Assert.Contains("pOnDestroy", LifeLog.log);
            Assert.Contains("cOnDestroy", LifeLog.log);
            Assert.True(LifeLog.log.IndexOf("cOnDisable") < LifeLog.log.IndexOf("pOnDestroy"));
            Assert.Null(GameObject.Find("parent"));

            // with a delay: after that many scaled seconds
            var later = new GameObject("later");
            UnityEngine.Object.Destroy(later, 0.5f);
            UnityEngine.Engine.RunSeconds(0.45f);
            Assert.True(later != null);
            UnityEngine.Engine.RunSeconds(0.1f);
            Assert.True(later == null);
        }

        [Fact]
        public void CoroutinesAndInvokeFollowScaledTime()
        {
            UnityEngine.Engine.Reset();
            var w = new GameObject("w").AddComponent<Waiter>();
            Time.timeScale = 0.5f;
            w.StartCoroutine(w.WaitScaled(1f));
            w.StartCoroutine(w.WaitNull());
            w.Invoke("Ping", 0.25f);

            Assert.False(w.nullResumed);
            UnityEngine.Engine.Step();
            Assert.True(w.nullResumed);
            UnityEngine.Engine.RunSeconds(1.9f);      // 0.95 scaled seconds
            Assert.False(w.done);
            Assert.Equal(1, w.pings);
            UnityEngine.Engine.RunSeconds(0.1f);
            Assert.True(w.done);

            // deactivating the object stops its coroutines
            Time.timeScale = 1f;
            w.done = false;
            w.StartCoroutine(w.WaitScaled(0.1f));
            w.gameObject.SetActive(false);
            w.gameObject.SetActive(true);
            UnityEngine.Engine.RunSeconds(0.5f);
            Assert.False(w.done);

            w.InvokeRepeating("Ping", 0f, 0.1f);
            UnityEngine.Engine.RunSeconds(0.36f);
            Assert.True(w.IsInvoking("Ping"));
            Assert.Equal(1 + 4, w.pings);
            w.CancelInvoke();
            Assert.False(w.IsInvoking());
        }

        [Fact]
        public void SingleSceneLoadKeepsOnlyDontDestroyOnLoad()
        {
            UnityEngine.Engine.Reset();
            LifeLog.log.Clear();
            int awakeDuringBuild = -1;
            UnityEngine.Engine.RegisterScene("CoreA", () =>
            {
                new GameObject("a1").AddComponent<LifeLog>().id = "a";
                awakeDuringBuild = LifeLog.log.Count;
            });
            UnityEngine.Engine.RegisterScene("CoreB", () => new GameObject("b1"));
            var loaded = new List<string>();
            UnityAction<Scene, LoadSceneMode> onLoaded = (s, m) => loaded.Add(s.name + ":" + m);
            SceneManager.sceneLoaded += onLoaded;
            try
            {
                var keeper = new GameObject("keeper");
                UnityEngine.Object.DontDestroyOnLoad(keeper);
                var loose = new GameObject("loose");

                SceneManager.LoadScene("CoreA");
                Assert.Null(GameObject.Find("a1")); // not before the next frame
                UnityEngine.Engine.Step();
                Assert.Equal(0, awakeDuringBuild);  // builder objects wake after the builder returns
                Assert.Equal(new[] { "aAwake", "aOnEnable", "aStart", "aUpdate", "aLateUpdate" }, LifeLog.log);
                GameObject a1 = GameObject.Find("a1");
                Assert.NotNull(a1);
                Assert.Equal("CoreA", a1.scene.name);
                Assert.True(loose == null);
                Assert.Equal(new[] { "CoreA:Single" }, loaded);

                SceneManager.LoadScene("CoreB", LoadSceneMode.Single);
                UnityEngine.Engine.Step();
                Assert.True(a1 == null);
                Assert.Contains("aOnDestroy", LifeLog.log);
                Assert.True(keeper != null);
                Assert.Equal("DontDestroyOnLoad", keeper.scene.name);
                Assert.NotNull(GameObject.Find("b1"));
                Assert.Equal("CoreB", SceneManager.GetActiveScene().name);
                Assert.Equal(new[] { "CoreA:Single", "CoreB:Single" }, loaded);

                SceneManager.LoadScene("CoreA", LoadSceneMode.Additive);
                UnityEngine.Engine.Step();
                Assert.Equal(2, SceneManager.sceneCount);
                Assert.NotNull(GameObject.Find("b1"));
            }
            finally
            {
                SceneManager.sceneLoaded -= onLoaded;
            }
        }

        [Fact]
        public void PlayerPrefsSurviveResetThroughTheFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "h1-core-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
            string old = UnityEngine.Engine.PlayerPrefsPath;
            try
            {
                UnityEngine.Engine.PlayerPrefsPath = path;
                UnityEngine.Engine.Reset();
                PlayerPrefs.SetInt("level", 3);
                PlayerPrefs.SetFloat("volume", 0.25f);
                PlayerPrefs.SetString("name\twith\nodd\\chars", "line1\nline2\tend\\");
                PlayerPrefs.Save();
                PlayerPrefs.SetInt("unsaved", 1);

                UnityEngine.Engine.Reset();
                Assert.Equal(3, PlayerPrefs.GetInt("level"));
                Assert.Equal(0.25f, PlayerPrefs.GetFloat("volume", 1f));
                Assert.Equal("line1\nline2\tend\\", PlayerPrefs.GetString("name\twith\nodd\\chars"));
                Assert.False(PlayerPrefs.HasKey("unsaved"));
                Assert.Equal(7, PlayerPrefs.GetInt("missing", 7));

                PlayerPrefs.DeleteAll();
                UnityEngine.Engine.Shutdown();
                UnityEngine.Engine.Reset();
                Assert.False(PlayerPrefs.HasKey("level"));
            }
            finally
            {
                UnityEngine.Engine.PlayerPrefsPath = old;
                UnityEngine.Engine.Reset();
                if (File.Exists(path)) File.Delete(path);
            }
        }
    }
}
