using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests.Jobs
{
    public class Rec : MonoBehaviour { public string log = ""; void OnTriggerEnter2D(Collider2D c) { log += "enter " + c.name + ";"; } void OnTriggerExit2D(Collider2D c) { log += "exit " + c.name + ";"; } }
    public class Hf2DebugTests
    {
        readonly ITestOutputHelper log;
        public Hf2DebugTests(ITestOutputHelper log) { this.log = log; }

        [Fact]
        public void PortalProbe()
        {
            GameRun.Start("Best Hilda");
            GameRun.Script("1 key Return\n2 dump");
            log.WriteLine("timeScale " + Time.timeScale + " pregame " + (bool)UnityEngine.Object.FindObjectOfType<PreGameScreen>());
            Game.AI.Health bunny = BunnyManager.SpawnNew(new Vector2(Host.Multiplayer.portalX, -3));
            log.WriteLine("bunny " + bunny.name + " tag " + bunny.tag + " active " + bunny.gameObject.activeSelf + " pos " + bunny.transform.position + " rb " + bunny.rigidBod.position + " coll " + bunny.GetComponent<Collider2D>());
            log.WriteLine("layer " + bunny.gameObject.layer + " rbType " + bunny.rigidBod.bodyType + " sim " + bunny.rigidBod.simulated + " collides " + !Physics2D.GetIgnoreLayerCollision(bunny.gameObject.layer, 0) + " trig " + bunny.GetComponent<Collider2D>().isTrigger + " enabled " + bunny.GetComponent<Collider2D>().enabled + " colls " + bunny.GetComponentsInChildren<Collider2D>().Length + " fixedTime " + Time.fixedTime + " time " + Time.time);
            Portal pp = UnityEngine.Object.FindObjectOfType<Portal>();
            Rec r = pp.gameObject.AddComponent<Rec>(); Rec rb2 = bunny.gameObject.AddComponent<Rec>();
            foreach (var c in Physics2D.OverlapPointAll(new Vector2(14, -3))) log.WriteLine("overlap " + c.name + " trig " + c.isTrigger + " layer " + c.gameObject.layer);
            UnityEngine.Engine.RunFrames(3);
            log.WriteLine("rec portal " + r.log + " | bunny " + rb2.log);
            log.WriteLine("fixedTime " + Time.fixedTime + " time " + Time.time);
            log.WriteLine("after 3: pos " + bunny.transform.position + " rb " + bunny.rigidBod.position);
            bunny.rigidBod.position = new Vector2(Host.Multiplayer.portalX + 6, -3);
            bunny.transform.position = bunny.rigidBod.position;
            UnityEngine.Engine.RunFrames(3);
            log.WriteLine("rec2 " + r.log + " after move: active " + bunny.gameObject.activeSelf + " pos " + bunny.transform.position);
            Portal p = UnityEngine.Object.FindObjectOfType<Portal>();
            log.WriteLine("portal " + p + " at " + (p ? p.transform.position.ToString() : "-") + " box " + (p ? p.GetComponent<BoxCollider2D>().bounds.ToString() : ""));
        }
    }
}
