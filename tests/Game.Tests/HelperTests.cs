using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shared helpers of src/: Bound1D spans, GameMath's byte packing and ballistic aim, and the
    // Extentions that convert between renderer, collider and rect spaces.
    public class HelperTests
    {
        [Fact]
        public void Bound1DIntersectionsClampsAndEncapsulation()
        {
            var a = new Bound1D(0, 10);
            var b = new Bound1D(8, 14);

            Assert.True(a.Intersects(b));
            Assert.False(a.Intersects(new Bound1D(11, 12)));
            Assert.True(a.Intersects(10f));
            Assert.False(a.Intersects(10.5f));

            Bound1D overlap = a.Intersection(b);
            Assert.Equal(8f, overlap.min);
            Assert.Equal(10f, overlap.max);
            Bound1D norm = a.NormalisedIntersection(overlap);
            Assert.Equal(0.8f, norm.min, 5);
            Assert.Equal(1f, norm.max, 5);

            var both = new Bound1D(a, new Bound1D(-3, 1), b);
            Assert.Equal(-3f, both.min);
            Assert.Equal(14f, both.max);
            Assert.True(both.Encapsulates(a));
            Assert.False(a.Encapsulates(both));
            Assert.Equal(new Bound1D(-2, 10), a.Include(-2));

            Assert.Equal(10f, a.ClampInBound(12f));
            Assert.Equal(0f, a.ClampInBound(-1f));
            Assert.Equal(0.25f, a.NormalizedPos(2.5f), 5);
            Assert.Equal(-2f, a.Delta(-2f));
            Assert.Equal(3f, a.Delta(13f));
            Assert.Equal(0f, a.Delta(5f));
            Assert.Equal(2f, a.Delta(new Bound1D(12, 20)));

            // width and center move the ends about each other.
            Bound1D c = Bound1D.PosWidth(5, 4);
            Assert.Equal(3f, c.min);
            c.width -= 2;
            Assert.Equal(4f, c.min);
            Assert.Equal(6f, c.max);
            c.center += 1;
            Assert.Equal(5f, c.min);
            Assert.Equal(7f, c.max);
        }

        [Fact]
        public void Bound1DSplitLeavesThePartsBetweenGaps()
        {
            var pieces = new Bound1D(0, 10).SplitBounds(new[] { new Bound1D(6, 7), new Bound1D(2, 3), new Bound1D(9, 12) });
            Assert.Equal(new[] { new Bound1D(0, 2), new Bound1D(3, 6), new Bound1D(7, 9) }, pieces);
        }

        [Fact]
        public void Bound1DFindsCollidersOverItsSpanBetweenHeights()
        {
            UnityEngine.Engine.Reset();
            var unit = new GameObject("unit");
            unit.layer = 8;
            unit.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
            unit.transform.position = new Vector3(3, -4, 0);

            var span = new Bound1D(2, 4);
            Assert.Single(span.CheckForObjects(layerToCheck: (LayerMask)256, max: -3, min: -5));
            Assert.Empty(span.CheckForObjects(256, 5, 2));
            Assert.Empty(span.CheckForObjects(1));
            Assert.NotNull(span.CheckForObject(256));
            Assert.Null(new Bound1D(10, 12).CheckForObject(256));
        }

        [Fact]
        public void BytesRoundTripAsTheRecordingWritesThem()
        {
            byte[] bytes = GameMath.GetBytes((ushort)0xBEEF);
            Assert.Equal(2, bytes.Length);
            Assert.Equal((ushort)0xBEEF, GameMath.FromBytes(bytes[0], bytes[1]));

            byte[] id = GameMath.GetBytes(0x01020304u);
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, id);

            Assert.Equal((ushort)0, GameMath.UInt16Normalize(-60, -50, 50));
            Assert.Equal(ushort.MaxValue, GameMath.UInt16Normalize(60, -50, 50));
            Assert.Equal((byte)255, GameMath.ByteNormalize(7, -5, 7));

            // A bunny array written to bytes and read back, header included.
            GameRecording.levelRect = new Rect(-50, -5, 100, 12);
            var written = new GameRecording.BunnyArray();
            written.bunnies = new[]
            {
                new GameRecording.BunnyArray.BunnyPosition(new Vector3(-12.34f, -4.42f)),
                new GameRecording.BunnyArray.BunnyPosition(new Vector3(49.9f, 6.5f)),
            };
            var stream = new List<byte>();
            written.AddCaptureBytes(stream);
            Assert.Equal(3 + 2 * 3, stream.Count);

            var info = GameRecording.CaptureDevice.PullInfo(stream);
            Assert.Equal(GameRecording.CaptureDevice.CaptureType.Bunnys, info.captureType);
            var read = new GameRecording.BunnyArray(stream, info.size);
            Assert.Empty(stream);
            Assert.Equal(2, read.bunnies.Length);

            Vector2 first = read.bunnies[0].GetBunnyPos(GameRecording.levelRect);
            Vector2 second = read.bunnies[1].GetBunnyPos(GameRecording.levelRect);
            Assert.InRange(first.x, -12.34f - 0.002f, -12.34f + 0.002f);
            Assert.InRange(first.y, -4.42f - 0.03f, -4.42f + 0.03f);
            Assert.InRange(second.x, 49.9f - 0.002f, 49.9f + 0.002f);
            Assert.InRange(second.y, 6.5f - 0.03f, 6.5f + 0.03f);
        }

        // Steps the launch under gravity until it reaches the target's x and returns its height there.
        private static float HeightAtTargetX(Vector2 velocity, float targetX, float gravity)
        {
            const float dt = 0.0001f;
            Vector2 pos = Vector2.zero;
            Vector2 vel = velocity;
            while (Mathf.Abs(pos.x) < Mathf.Abs(targetX))
            {
                pos += vel * dt + new Vector2(0, 0.5f * gravity * dt * dt);
                vel.y += gravity * dt;
            }
            return pos.y;
        }

        [Fact]
        public void BallisticSolutionLandsOnTheTarget()
        {
            UnityEngine.Engine.Reset();
            Physics2D.gravity = new Vector2(0, -9.81f);

            // Reachable at the given angle: the angle is kept.
            float angle = 45 * Mathf.Deg2Rad;
            Vector2 target = new Vector2(8, -2);
            Vector2 vel = GameMath.FireVectorToHitTargetAtMinAngle(ref angle, target);
            Assert.Equal(45 * Mathf.Deg2Rad, angle, 5);
            Assert.Equal(45f, Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg, 2);
            Assert.InRange(HeightAtTargetX(vel, target.x, -9.81f), target.y - 0.02f, target.y + 0.02f);

            // Too high for 20 degrees: the angle is raised and the shot still lands.
            angle = 20 * Mathf.Deg2Rad;
            target = new Vector2(4, 6);
            vel = GameMath.FireVectorToHitTargetAtMinAngle(ref angle, target);
            Assert.True(angle > Mathf.Atan2(6, 4));
            Assert.InRange(HeightAtTargetX(vel, target.x, -9.81f), target.y - 0.02f, target.y + 0.02f);

            // Own gravity, target to the left, negative angle (the launchers' way): sign kept.
            angle = -30 * Mathf.Deg2Rad;
            target = new Vector2(-6, 1);
            vel = GameMath.FireVectorToHitTargetAtMinAngle(ref angle, target, -4f);
            Assert.Equal(-30 * Mathf.Deg2Rad, angle, 5);
            Assert.True(vel.x < 0);
            Assert.InRange(HeightAtTargetX(vel, target.x, -4f), target.y - 0.02f, target.y + 0.02f);

            // Flight time to come back down by 2 units.
            float t = GameMath.TimeToReachY(-2, 5);
            Assert.Equal(-2f, 5 * t - 0.5f * 9.81f * t * t, 3);
            Assert.True(t > 5 / 9.81f);
        }

        [Fact]
        public void SpriteSpanSetAndReadInParentSpace()
        {
            UnityEngine.Engine.Reset();
            var parent = new GameObject("parent");
            parent.transform.position = new Vector3(10, 0, 0);
            var rend = new GameObject("piece").AddComponent<SpriteRenderer>();
            rend.transform.SetParent(parent.transform, false);
            rend.sprite = Sprite.Create(new Texture2D(64, 32), new Rect(0, 0, 64, 32), new Vector2(0, 0.5f), 32);

            rend.SetLocalBound1D(new Bound1D(1, 7));
            Bound1D local = rend.LocalBound1D();
            Assert.Equal(1f, local.min, 4);
            Assert.Equal(7f, local.max, 4);
            Assert.Equal(11f, rend.GetBound1D().min, 4);

            var box = parent.AddComponent<BoxCollider2D>();
            box.SetLocalBound1D(new Bound1D(-2, 4));
            Assert.Equal(new Bound1D(-2, 4), box.GetLocalBound1D());
        }

        [Fact]
        public void RectAndAngleHelpers()
        {
            UnityEngine.Engine.Reset();
            var holder = new GameObject("holder");
            holder.transform.position = new Vector3(5, 1, 0);
            holder.transform.localScale = new Vector3(-2, 1, 1);
            Rect world = new Rect(1, 0, 2, 3).TransformToWorld(holder.transform);
            Assert.Equal(-1f, world.xMin, 4);
            Assert.Equal(3f, world.xMax, 4);
            Assert.Equal(1f, world.yMin, 4);
            Assert.Equal(4f, world.yMax, 4);

            Rect grown = new Rect(Vector2.zero, Vector2.zero).IncludePointInRect(new Vector2(2, -3));
            Assert.Equal(Rect.MinMaxRect(0, -3, 2, 0), grown);

            Assert.Equal(270f, GameMath.SignedAngleBetween(Vector2.down, Vector2.right), 3);
            Assert.Equal(90f, GameMath.SignedAngleBetween(Vector2.down, Vector2.left), 3);
            Vector2 left = Vector2.up.AClockWiseRotate(90);
            Assert.Equal(-1f, left.x, 4);
            Assert.Equal(0f, left.y, 4);
        }
    }
}
