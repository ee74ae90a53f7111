using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // LevelLoader's callbacks around a load: pre-level before the scene goes, level change after the
    // new scene has woken, next-scene-start once for the next single load only.
    public class LevelLoaderTests
    {
        private static void Setup()
        {
            UnityEngine.Engine.Reset();
            UnityEngine.Engine.RegisterScene("LevelLoaderTestA", () => new GameObject("InSceneA"));
            UnityEngine.Engine.RegisterScene("LevelLoaderTestB", () => new GameObject("InSceneB"));
            UnityEngine.Engine.RegisterScene("Map", () => new GameObject("InMap"));
            UnityEngine.Engine.RegisterScene("LevelLoaderTestExtra", () => new GameObject("InExtra"));
        }

        [Fact]
        public void PreRunsBeforeTheLoadAndChangeAfterIt()
        {
            Setup();
            SceneManager.LoadScene("LevelLoaderTestA");
            UnityEngine.Engine.Step();
            Assert.NotNull(GameObject.Find("InSceneA"));

            var log = new List<string>();
            LevelLoader.AddPreLevelChange(() => log.Add("pre A=" + (GameObject.Find("InSceneA") != null) + " B=" + (GameObject.Find("InSceneB") != null)));
            LevelLoader.AddOnLevelChange(() => log.Add("change A=" + (GameObject.Find("InSceneA") != null) + " B=" + (GameObject.Find("InSceneB") != null)));

            LevelLoader.LoadLevel("LevelLoaderTestB");
            Assert.Equal(new[] { "pre A=True B=False" }, log);

            UnityEngine.Engine.Step();
            Assert.Equal(new[] { "pre A=True B=False", "change A=False B=True" }, log);
            Assert.Equal(LevelLoader.LevelName.MainLevel, LevelLoader.currentLevel);

            LevelLoader.LoadLevel(LevelLoader.LevelName.Map);
            UnityEngine.Engine.Step();
            Assert.Equal(4, log.Count);
            Assert.Equal(LevelLoader.LevelName.Map, LevelLoader.currentLevel);
        }

        [Fact]
        public void NextSceneStartRunsOnceForTheNextSceneOnly()
        {
            Setup();
            int calls = 0;
            bool sceneThere = false;
            LevelLoader.AddOnNextSceneStart(() => { calls++; sceneThere = GameObject.Find("InSceneA") != null; });

            LevelLoader.LoadLevel("LevelLoaderTestA");
            Assert.Equal(0, calls);
            UnityEngine.Engine.Step();
            Assert.Equal(1, calls);
            Assert.True(sceneThere);

            LevelLoader.LoadLevel("LevelLoaderTestB");
            UnityEngine.Engine.Step();
            Assert.Equal(1, calls);
        }
    }
}
