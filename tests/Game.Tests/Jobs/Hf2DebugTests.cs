using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests.Jobs
{
    public class Hf2DebugTests
    {
        readonly ITestOutputHelper log;
        public Hf2DebugTests(ITestOutputHelper log) { this.log = log; }

        [Fact]
        public void EndScreenProbe()
        {
            GameRun.Start("Best Hilda");
            GameRun.Script("0.5 key Return");
            SceneManager.LoadScene("EndScreenPerson", LoadSceneMode.Additive);
            var err = new System.IO.StringWriter(); var old = Console.Error; Console.SetError(err);
            try {
                UnityEngine.Engine.RunFrames(3);
                GameObject.Find("EndScreenPerson").transform.Find("MultiplayerEndScreen/FinalEndScreen").gameObject.SetActive(true);
                UnityEngine.Engine.RunFrames(3);
                GameObject.Find("EndScreenPerson").transform.Find("MultiplayerEndScreen/FinalEndScreen/LoserButtons").gameObject.SetActive(true);
                UnityEngine.Engine.RunFrames(3);
                Vector3 leave = GameObject.Find("LoserLeaveButton").transform.position;
                log.WriteLine("leave at " + leave + " cam " + Camera.main.transform.position + " uc " + UnitControl.instance.enabled + " paused " + PauseScript.Paused);
                log.WriteLine(GameRun.Script("0.5 click " + leave.x + " " + leave.y));
                log.WriteLine("mouse " + UnitControl.mousePos + " overlap " + Physics2D.OverlapPoint(leave, LayerMasks.guiLayerMask) + " ind " + GameObject.Find("ThisPlayerIndicator").transform.position);
            } finally { Console.SetError(old); }
            log.WriteLine(err.ToString());
        }
    }
}
