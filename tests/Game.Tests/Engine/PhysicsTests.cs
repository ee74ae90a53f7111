using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    // Records the 2D physics and mouse messages its GameObject receives.
    public class PhysicsRecorder : MonoBehaviour
    {
        public List<string> log = new List<string>();

        void OnTriggerEnter2D(Collider2D other) { log.Add("TriggerEnter:" + other.name); }
        void OnTriggerExit2D(Collider2D other) { log.Add("TriggerExit:" + other.name); }
        void OnCollisionEnter2D(Collision2D coll) { log.Add("CollisionEnter:" + coll.gameObject.name); }
        void OnMouseDown() { log.Add("MouseDown"); }
        void OnMouseUp() { log.Add("MouseUp"); }
    }

    // The stand-in's 2D physics: falling and resting, triggers, queries, layer matrix, mouse clicks.
    public class PhysicsTests
    {
        private static BoxCollider2D Box(string name, Vector2 pos, Vector2 size, int layer = 0)
        {
            var go = new GameObject(name);
            go.layer = layer;
            go.transform.position = pos;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            return box;
        }

        [Fact]
        public void DynamicBoxFallsAndRestsOnStaticBox()
        {
            UnityEngine.Engine.Reset();
            Box("Ground", new Vector2(0f, 0f), new Vector2(10f, 1f));
            var crate = Box("Crate", new Vector2(0.5f, 5f), new Vector2(1f, 1f));
            var rb = crate.gameObject.AddComponent<Rigidbody2D>();
            var rec = crate.gameObject.AddComponent<PhysicsRecorder>();

            UnityEngine.Engine.RunSeconds(0.5f);
            Assert.True(crate.transform.position.y < 4f, "falls under gravity");
            Assert.True(rb.velocity.y < -1f);

            UnityEngine.Engine.RunSeconds(3f);
            Assert.InRange(crate.transform.position.y, 0.98f, 1.02f);   // resting on the ground's top (0.5) + half its height
            Assert.InRange(rb.velocity.y, -0.5f, 0.01f);
            Assert.InRange(crate.transform.position.x, 0.49f, 0.51f);
            Assert.Equal(new[] { "CollisionEnter:Ground" }, rec.log.ToArray());
            Assert.Same(rb, crate.attachedRigidbody);
            Assert.Equal(1f, crate.bounds.size.x, 3);
        }

        [Fact]
        public void IgnoredLayersPassThrough()
        {
            UnityEngine.Engine.Reset();
            Box("Ground", new Vector2(0f, 0f), new Vector2(10f, 1f), 9);
            var crate = Box("Crate", new Vector2(0f, 3f), new Vector2(1f, 1f), 8);
            crate.gameObject.AddComponent<Rigidbody2D>();
            Physics2D.IgnoreLayerCollision(8, 9);
            Assert.True(Physics2D.GetIgnoreLayerCollision(9, 8));

            UnityEngine.Engine.RunSeconds(2f);
            Assert.True(crate.transform.position.y < -5f, "fell through the ignored layer");

            UnityEngine.Engine.Reset();
            Assert.False(Physics2D.GetIgnoreLayerCollision(8, 9));
        }

        [Fact]
        public void TriggerEnterAndExitReachBothSides()
        {
            UnityEngine.Engine.Reset();
            var zone = Box("Zone", new Vector2(0f, 0f), new Vector2(2f, 2f));
            zone.isTrigger = true;
            var zoneRec = zone.gameObject.AddComponent<PhysicsRecorder>();

            var mover = Box("Mover", new Vector2(-3f, 0f), new Vector2(0.5f, 0.5f));
            var rb = mover.gameObject.AddComponent<Rigidbody2D>();
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.velocity = new Vector2(4f, 0f);
            var moverRec = mover.gameObject.AddComponent<PhysicsRecorder>();

            UnityEngine.Engine.RunSeconds(0.75f);      // x = 0: inside
            Assert.Equal(new[] { "TriggerEnter:Mover" }, zoneRec.log.ToArray());
            Assert.Equal(new[] { "TriggerEnter:Zone" }, moverRec.log.ToArray());

            UnityEngine.Engine.RunSeconds(0.75f);      // x = 3: out again
            Assert.Equal(new[] { "TriggerEnter:Mover", "TriggerExit:Mover" }, zoneRec.log.ToArray());
            Assert.Equal(new[] { "TriggerEnter:Zone", "TriggerExit:Zone" }, moverRec.log.ToArray());

            // Disabling the collider while inside ends the contact with an exit.
            rb.velocity = Vector2.zero;
            rb.position = Vector2.zero;
            UnityEngine.Engine.Step();
            mover.enabled = false;
            UnityEngine.Engine.Step();
            Assert.Equal("TriggerExit:Mover", zoneRec.log[zoneRec.log.Count - 1]);
        }

        [Fact]
        public void RaycastHitsNearestAndRespectsLayerMask()
        {
            UnityEngine.Engine.Reset();
            Box("Near", new Vector2(3f, 0f), new Vector2(1f, 1f));
            Box("Middle", new Vector2(6f, 0f), new Vector2(1f, 1f), 8);
            Box("Far", new Vector2(9f, 0f), new Vector2(1f, 1f));
            Box("Ignored", new Vector2(1.5f, 0f), new Vector2(0.2f, 5f), 2);

            RaycastHit2D hit = Physics2D.Raycast(Vector2.zero, Vector2.right);
            Assert.True(hit);
            Assert.Equal("Near", hit.collider.name);
            Assert.Equal(2.5f, hit.distance, 3);
            Assert.Equal(new Vector2(2.5f, 0f), hit.point);
            Assert.Equal(new Vector2(-1f, 0f), hit.normal);
            Assert.Same(hit.collider.transform, hit.transform);

            RaycastHit2D masked = Physics2D.Raycast(Vector2.zero, Vector2.right, 100f, 1 << 8);
            Assert.Equal("Middle", masked.collider.name);
            Assert.False(Physics2D.Raycast(Vector2.zero, Vector2.right, 2f));
            Assert.False(Physics2D.Raycast(Vector2.zero, Vector2.left));

            RaycastHit2D[] all = Physics2D.RaycastAll(Vector2.zero, Vector2.right, 100f, Physics2D.DefaultRaycastLayers);
            Assert.Equal(new[] { "Near", "Middle", "Far" }, System.Array.ConvertAll(all, h => h.collider.name));

            Assert.Equal("Middle", Physics2D.OverlapPoint(new Vector2(6.2f, 0.3f)).name);
            Assert.Equal(2, Physics2D.OverlapAreaAll(new Vector2(2f, -1f), new Vector2(7f, 1f)).Length);
            Assert.Single(Physics2D.OverlapCircleAll(new Vector2(9f, 2f), 1.6f));
            Assert.Equal("Far", Physics2D.Linecast(new Vector2(12f, 0f), Vector2.zero).collider.name);
        }

        [Fact]
        public void ClickSendsMouseDownAndUp()
        {
            UnityEngine.Engine.Reset();
            var camGo = new GameObject("Cam");
            camGo.tag = "MainCamera";
            camGo.transform.position = new Vector3(0f, 0f, -10f);
            var cam = camGo.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            var button = Box("Button", new Vector2(0f, 0f), new Vector2(2f, 2f));
            var rec = button.gameObject.AddComponent<PhysicsRecorder>();

            UnityEngine.Engine.MouseMove(new Vector3(640f, 360f, 0f));
            UnityEngine.Engine.MouseDown(0);
            UnityEngine.Engine.Step();
            UnityEngine.Engine.MouseUp(0);
            UnityEngine.Engine.Step();
            Assert.Equal(new[] { "MouseDown", "MouseUp" }, rec.log.ToArray());
        }
    }
}
