using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Engine
{
    // Counts the calls that a Button's inspector-made listeners make on it.
    public class ClickCounter : MonoBehaviour
    {
        public int total;

        public void Click() { total += 1; }
        public void Add(int amount) { total += amount; }
    }

    // The stand-in's input frames, persistent UnityEvent listeners and the Slider.
    public class InputUiTests
    {
        private static void Step() { UnityEngine.Engine.Step(); }

        [Fact]
        public void KeyIsDownHeldThenUpAcrossSteps()
        {
            UnityEngine.Engine.Reset();
            UnityEngine.Engine.KeyDown(KeyCode.Space);
            UnityEngine.Engine.Type("ab");
            Assert.False(Input.GetKey(KeyCode.Space)); // queued events wait for the next Step

            Step();
            Assert.True(Input.GetKeyDown(KeyCode.Space));
            Assert.True(Input.GetKey(KeyCode.Space));
            Assert.True(Input.GetKey("space"));
            Assert.False(Input.GetKeyUp(KeyCode.Space));
            Assert.Equal("ab", Input.inputString);

            Step();
            Assert.False(Input.GetKeyDown(KeyCode.Space));
            Assert.True(Input.GetKey(KeyCode.Space));
            Assert.Equal("", Input.inputString);

            UnityEngine.Engine.KeyUp(KeyCode.Space);
            Step();
            Assert.True(Input.GetKeyUp(KeyCode.Space));
            Assert.False(Input.GetKey(KeyCode.Space));

            Step();
            Assert.False(Input.GetKeyUp(KeyCode.Space));
        }

        [Fact]
        public void MouseButtonsAreKeysAndAxesFollowKeys()
        {
            UnityEngine.Engine.Reset();
            UnityEngine.Engine.MouseMove(new Vector3(100f, 50f, 0f));
            UnityEngine.Engine.MouseDown(0);
            UnityEngine.Engine.KeyDown(KeyCode.D);
            Step();
            Assert.True(Input.GetMouseButtonDown(0));
            Assert.True(Input.GetKey(KeyCode.Mouse0));
            Assert.Equal(new Vector3(100f, 50f, 0f), Input.mousePosition);
            Assert.Equal(1f, Input.GetAxisRaw("Horizontal"));
            Assert.Equal(0f, Input.GetAxis("Vertical"));

            UnityEngine.Engine.SetAxis("Horizontal", -0.5f);
            UnityEngine.Engine.Scroll(2f);
            Step();
            Assert.Equal(-0.5f, Input.GetAxis("Horizontal"));
            Assert.Equal(2f, Input.mouseScrollDelta.y);
        }

        [Fact]
        public void PersistentClickListenerTargetsTheCopy()
        {
            UnityEngine.Engine.Reset();
            GameObject panel = new GameObject("panel");
            UnityEngine.UI.Button button = panel.AddComponent<UnityEngine.UI.Button>();
            ClickCounter counter = panel.AddComponent<ClickCounter>();
            UnityEngine.Engine.AddPersistentListener(button.onClick, counter, "Click");
            UnityEngine.Engine.AddPersistentListener(button.onClick, counter, "Add", 5);
            int runtimeCalls = 0;
            button.onClick.AddListener(() => runtimeCalls++);

            GameObject copy = Object.Instantiate(panel);
            ClickCounter copyCounter = copy.GetComponent<ClickCounter>();
            copy.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

            Assert.Equal(6, copyCounter.total);
            Assert.Equal(0, counter.total);
            Assert.Equal(0, runtimeCalls); // code-added listeners are not copied

            button.onClick.Invoke();
            Assert.Equal(6, counter.total);
            Assert.Equal(1, runtimeCalls);
        }

        [Fact]
        public void SliderClampsAndReportsChanges()
        {
            UnityEngine.Engine.Reset();
            Slider slider = new GameObject("slider").AddComponent<Slider>();
            slider.maxValue = 10f;
            List<float> seen = new List<float>();
            slider.onValueChanged.AddListener(v => seen.Add(v));

            slider.value = 15f;
            Assert.Equal(10f, slider.value);
            slider.value = 10f; // no change, no event
            slider.normalizedValue = 0.25f;
            Assert.Equal(2.5f, slider.value);
            slider.value = -3f;
            Assert.Equal(0f, slider.value);
            Assert.Equal(new List<float> { 10f, 2.5f, 0f }, seen);
        }
    }
}
