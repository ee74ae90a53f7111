using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    // The stand-in's value types: the behaviours the game's rules rest on.
    public class MathTests
    {
        private static void Near(float expected, float actual, float tolerance = 0.001f)
        {
            Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + " got " + actual);
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected.ToString("F4") + " got " + actual.ToString("F4"));
        }

        [Theory]
        [InlineData(30f, 45f, 60f)]
        [InlineData(10f, 200f, 300f)]
        [InlineData(0f, 0f, 135f)]
        public void EulerRoundTrip(float x, float y, float z)
        {
            Near(new Vector3(x, y, z), Quaternion.Euler(x, y, z).eulerAngles);
        }

        [Fact]
        public void EulerAnglesAreWrappedTo0To360()
        {
            Near(new Vector3(0f, 0f, 270f), Quaternion.Euler(0f, 0f, -90f).eulerAngles);
        }

        [Fact]
        public void QuaternionRotatesVectors()
        {
            Near(Vector3.up, Quaternion.Euler(0f, 0f, 90f) * Vector3.right);
            Near(Vector3.right, Quaternion.Euler(0f, 90f, 0f) * Vector3.forward);
            Near(new Vector3(0f, -1f, 0f), Quaternion.AngleAxis(-90f, Vector3.forward) * Vector3.right);
            Quaternion q = Quaternion.Euler(0f, 0f, 30f) * Quaternion.Euler(0f, 0f, 60f);
            Near(Vector3.up, q * Vector3.right);
            Near(new Vector3(1f, 2f, 3f), Quaternion.Inverse(q) * (q * new Vector3(1f, 2f, 3f)));
        }

        [Fact]
        public void CurveEvaluatesBetweenAndOutsideKeys()
        {
            AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            Near(0f, curve.Evaluate(-3f));
            Near(1f, curve.Evaluate(5f));
            Near(0.5f, curve.Evaluate(0.5f));
            Near(0.15625f, curve.Evaluate(0.25f)); // flat tangents: ease in/out

            AnimationCurve linear = AnimationCurve.Linear(0f, 0f, 2f, 4f);
            Near(1f, linear.Evaluate(0.5f));
            Near(3f, linear.Evaluate(1.5f));
            Assert.Equal(2, linear.length);
        }

        [Fact]
        public void RandomIsDeterministicAfterInitState()
        {
            Random.InitState(1234);
            float a = Random.value;
            int b = Random.Range(0, 1000);
            Random.InitState(1234);
            Assert.Equal(a, Random.value);
            Assert.Equal(b, Random.Range(0, 1000));

            Random.State saved = Random.state;
            float next = Random.Range(-5f, 5f);
            Random.state = saved;
            Assert.Equal(next, Random.Range(-5f, 5f));
        }

        [Fact]
        public void RandomRangeBounds()
        {
            Random.InitState(7);
            bool sawMin = false;
            for (int i = 0; i < 2000; i++)
            {
                int r = Random.Range(2, 5);
                Assert.InRange(r, 2, 4);
                sawMin |= r == 2;
                float f = Random.Range(-1f, 1f);
                Assert.InRange(f, -1f, 1f);
                Assert.InRange(Random.value, 0f, 1f);
                Assert.True(Random.insideUnitCircle.magnitude <= 1.0001f);
            }
            Assert.True(sawMin);
            Assert.Equal(3, Random.Range(3, 3));
        }

        [Fact]
        public void MathfWrapping()
        {
            Near(2f, Mathf.Repeat(-1f, 3f));
            Near(0.5f, Mathf.Repeat(3.5f, 3f));
            Near(2f, Mathf.PingPong(4f, 3f));
            Near(1f, Mathf.PingPong(7f, 3f));
            Near(20f, Mathf.DeltaAngle(350f, 10f));
            Near(-20f, Mathf.DeltaAngle(10f, 350f));
            Assert.Equal(1f, Mathf.Sign(0f));
            Assert.Equal(2, Mathf.RoundToInt(2.5f));
        }

        [Fact]
        public void RectAndBoundsContainment()
        {
            Rect rect = new Rect(0f, 0f, 2f, 1f);
            Assert.True(rect.Contains(new Vector2(0f, 0f)));
            Assert.True(rect.Contains(new Vector2(1.9f, 0.9f)));
            Assert.False(rect.Contains(new Vector2(2f, 0.5f))); // max edge excluded
            Assert.Equal(new Vector2(1f, 0.5f), rect.center);
            rect.xMin = 1f;
            Assert.Equal(1f, rect.width);
            Assert.Equal(2f, rect.xMax);
            Assert.Equal(new Rect(-1f, -2f, 2f, 4f), Rect.MinMaxRect(-1f, -2f, 1f, 2f));

            Bounds bounds = new Bounds(Vector3.zero, new Vector3(2f, 2f, 2f));
            Assert.True(bounds.Contains(new Vector3(1f, -1f, 0f))); // faces included
            Assert.False(bounds.Contains(new Vector3(1.01f, 0f, 0f)));
            bounds.Encapsulate(new Vector3(3f, 0f, 0f));
            Near(new Vector3(3f, 1f, 1f), bounds.max);
            Near(new Vector3(1f, 0f, 0f), bounds.center);
            Assert.True(bounds.Intersects(new Bounds(new Vector3(4f, 0f, 0f), new Vector3(2f, 2f, 2f))));
        }

        [Fact]
        public void VectorEqualityHasTolerance()
        {
            Assert.True(new Vector2(1f, 1f) == new Vector2(1f, 1.000001f));
            Assert.True(new Vector3(1f, 1f, 0f) != new Vector3(1f, 1.001f, 0f));
            Vector3 v3 = new Vector2(3f, 4f);
            Assert.Equal(0f, v3.z);
            Assert.Equal(5f, ((Vector2)v3).magnitude);
            Assert.Equal("(3.0, 4.0)", new Vector2(3f, 4f).ToString());
        }
    }
}
