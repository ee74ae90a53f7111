using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    // The stand-in's orthographic camera maths, Camera.main choice and AudioSource play state.
    public class RenderingTests
    {
        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.InRange(actual.x, expected.x - 1e-3f, expected.x + 1e-3f);
            Assert.InRange(actual.y, expected.y - 1e-3f, expected.y + 1e-3f);
            Assert.InRange(actual.z, expected.z - 1e-3f, expected.z + 1e-3f);
        }

        private static Camera MakeCamera(string name, string tag, Vector3 position)
        {
            var go = new GameObject(name);
            go.tag = tag;
            go.transform.position = position;
            return go.AddComponent<Camera>();
        }

        [Fact]
        public void OrthographicScreenWorldRoundTrip()
        {
            UnityEngine.Engine.Reset();
            Camera cam = MakeCamera("Cam", "MainCamera", new Vector3(10f, -3f, -10f));
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            Assert.Equal(1280f / 720f, cam.aspect, 4);

            // Screen centre at depth 10 is the camera's x/y, 10 units in front of it.
            Near(new Vector3(10f, -3f, 0f), cam.ScreenToWorldPoint(new Vector3(640f, 360f, 10f)));
            // Bottom-left corner: half height 5, half width 5 * 16/9.
            Near(new Vector3(10f - 5f * 1280f / 720f, -8f, 0f), cam.ScreenToWorldPoint(new Vector3(0f, 0f, 10f)));
            Near(new Vector3(10f, 2f, -10f), cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, 0f)));

            Vector3 world = new Vector3(12.5f, -1f, 0f);
            Vector3 screen = cam.WorldToScreenPoint(world);
            Near(new Vector3(640f + 2.5f / (5f * 1280f / 720f) * 640f, 360f + 2f / 5f * 360f, 10f), screen);
            Near(world, cam.ScreenToWorldPoint(screen));
            Near(new Vector3(0.25f, 0.75f, 3f), cam.ScreenToViewportPoint(new Vector3(320f, 540f, 3f)));

            // A half-width viewport rect halves the aspect.
            cam.rect = new Rect(0f, 0f, 0.5f, 1f);
            Assert.Equal(640f / 720f, cam.aspect, 4);
        }

        [Fact]
        public void MainCameraIsFirstEnabledTaggedActiveCamera()
        {
            UnityEngine.Engine.Reset();
            Assert.Null(Camera.main);

            MakeCamera("Untagged", "Untagged", Vector3.zero);
            Camera disabled = MakeCamera("Disabled", "MainCamera", Vector3.zero);
            disabled.enabled = false;
            Camera inactive = MakeCamera("Inactive", "MainCamera", Vector3.zero);
            inactive.gameObject.SetActive(false);
            Camera chosen = MakeCamera("Chosen", "MainCamera", Vector3.zero);

            Assert.Same(chosen, Camera.main);

            disabled.enabled = true;
            Assert.Same(disabled, Camera.main);

            Object.Destroy(disabled.gameObject);
            UnityEngine.Engine.Step();
            Assert.Same(chosen, Camera.main);

            Object.Destroy(chosen.gameObject);
            UnityEngine.Engine.Step();
            Assert.Null(Camera.main);

            inactive.gameObject.SetActive(true);
            Assert.Same(inactive, Camera.main);
        }

        [Fact]
        public void AudioSourcePlaysForTheClipLengthInUnscaledTime()
        {
            UnityEngine.Engine.Reset();
            AudioClip clip = Resources.Load<AudioClip>("Sfx/Test");
            Assert.Equal(1f, clip.length);

            AudioSource source = new GameObject("Source").AddComponent<AudioSource>();
            source.clip = clip;
            Assert.False(source.isPlaying);
            source.Play();
            Assert.True(source.isPlaying);

            Time.timeScale = 0f; // a paused game does not hold the sound
            UnityEngine.Engine.RunSeconds(0.5f);
            Assert.True(source.isPlaying);
            UnityEngine.Engine.RunSeconds(0.6f);
            Assert.False(source.isPlaying);

            source.Play();
            source.Stop();
            Assert.False(source.isPlaying);
        }

        [Fact]
        public void AudioSourceHoldsWhilePitchIsZero()
        {
            UnityEngine.Engine.Reset();
            AudioClip clip = Resources.Load<AudioClip>("Sfx/Test");
            AudioSource source = new GameObject("Source").AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            UnityEngine.Engine.RunSeconds(0.5f);

            source.pitch = 0f;
            UnityEngine.Engine.RunSeconds(3f);
            Assert.True(source.isPlaying);

            source.pitch = 2f; // the half second left plays in a quarter second
            UnityEngine.Engine.RunSeconds(0.15f);
            Assert.True(source.isPlaying);
            UnityEngine.Engine.RunSeconds(0.15f);
            Assert.False(source.isPlaying);

            source.loop = true;
            source.pitch = 1f;
            source.Play();
            UnityEngine.Engine.RunSeconds(2.5f);
            Assert.True(source.isPlaying);
        }
    }
}
