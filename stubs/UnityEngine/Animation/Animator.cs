// Stand-in for the Unity engine API: Animator, AnimatorStateInfo, RuntimeAnimatorController (parameters and the current state name; no clips are played). Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        // State names of the controller; the first is the default state. Builders fill it (Engine.SetField).
        [SerializeField] string[] states = new string[0];

        // Placeholder for Resources.
        internal RuntimeAnimatorController() { }

        internal string DefaultState { get { return states != null && states.Length > 0 ? states[0] : null; } }
    }

    public struct AnimatorStateInfo
    {
        string stateName;
        float normTime;
        float stateLength;
        float stateSpeed;
        bool looping;

        internal AnimatorStateInfo(string name, float normalizedTime, float length, float speed, bool loop)
        {
            stateName = name;
            normTime = normalizedTime;
            stateLength = length;
            stateSpeed = speed;
            looping = loop;
        }

        // Matches the state's name (or "Layer.State" with the base layer's name).
        public bool IsName(string name)
        {
            if (name == null || stateName == null) return false;
            return name == stateName || name == "Base Layer." + stateName;
        }

        public float normalizedTime { get { return normTime; } }
        public float length { get { return stateLength; } }
        public float speed { get { return stateSpeed; } }
        public bool loop { get { return looping; } }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        HashSet<string> triggers = new HashSet<string>();

        // The state set last with Play, and when (scaled time) it was entered.
        [System.NonSerialized] string playedState;
        [System.NonSerialized] float stateEntered;

        string CurrentState
        {
            get
            {
                if (playedState != null) return playedState;
                string d = runtimeAnimatorController != null ? runtimeAnimatorController.DefaultState : null;
                return d ?? "Idle";
            }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            playedState = stateName;
            float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            stateEntered = Time.time - t;
        }

        // Enabling starts again from the default state, as Unity rebinds an Animator on enable.
        internal override void Internal_OnEnable()
        {
            playedState = null;
            stateEntered = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float elapsed = (Time.time - stateEntered) * speed;
            return new AnimatorStateInfo(CurrentState, elapsed, 1f, speed, false);
        }
    }
}
