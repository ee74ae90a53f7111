// Stand-in for the Unity engine API: ParticleSystem and its modules (particles counted with their lifetimes; nothing is drawn). Plain .NET code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        // A value for a new particle: one constant, or a random one between two constants.
        public struct MinMaxCurve
        {
            float min;
            float max;
            bool twoConstants;

            public MinMaxCurve(float constant)
            {
                min = constant;
                max = constant;
                twoConstants = false;
            }

            public MinMaxCurve(float min, float max)
            {
                this.min = min;
                this.max = max;
                twoConstants = true;
            }

            public float constant { get { return max; } set { min = value; max = value; twoConstants = false; } }
            public float constantMin { get { return min; } set { min = value; } }
            public float constantMax { get { return max; } set { max = value; } }

            public float Evaluate(float time)
            {
                // Two constants give a new random value on each call here, while Unity's
                // Evaluate(time) returns constantMax in that mode and blends between the constants
                // only through the overload that takes a lerp factor.
                return twoConstants ? Mathf.Lerp(min, max, Random.value) : max;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            Color min;
            Color max;
            bool twoColors;

            public MinMaxGradient(Color color)
            {
                min = color;
                max = color;
                twoColors = false;
            }

            public MinMaxGradient(Color min, Color max)
            {
                this.min = min;
                this.max = max;
                twoColors = true;
            }

            public Color color { get { return max; } set { min = value; max = value; twoColors = false; } }
            public Color colorMin { get { return min; } set { min = value; } }
            public Color colorMax { get { return max; } set { max = value; } }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        // Modules are views on their system: setting a property writes straight into it, as in Unity.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.looping; } set { ps.looping = value; } }
            public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return ps.startLifetime; } set { ps.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
            public MinMaxGradient startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public float simulationSpeed { get { return ps.simulationSpeed; } set { ps.Advance(); ps.simulationSpeed = value; } }
            public int maxParticles { get { return ps.maxParticles; } set { ps.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.emissionEnabled; } set { ps.Advance(); ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateOverTime; } set { ps.Advance(); ps.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.shapeEnabled; } set { ps.shapeEnabled = value; } }
            public Vector3 scale { get { return ps.shapeScale; } set { ps.shapeScale = value; } }
        }

        // Overrides for one Emit call; what is not set comes from the main module.
        public struct EmitParams
        {
            Vector3 pos; bool posSet;
            Vector3 vel; bool velSet;
            Color32 col; bool colSet;
            float size; bool sizeSet;
            float life; bool lifeSet;

            public Vector3 position { get { return pos; } set { pos = value; posSet = true; } }
            public Vector3 velocity { get { return vel; } set { vel = value; velSet = true; } }
            public Color32 startColor { get { return col; } set { col = value; colSet = true; } }
            public float startSize { get { return size; } set { size = value; sizeSet = true; } }
            public float startLifetime { get { return life; } set { life = value; lifeSet = true; } }

            internal bool HasLifetime { get { return lifeSet; } }
        }

        // Settings (copied by Instantiate).
        float duration = 5f;
        bool looping = true;
        bool playOnAwake = true;
        MinMaxCurve startLifetime = new MinMaxCurve(5f);
        MinMaxCurve startSpeed = new MinMaxCurve(5f);
        MinMaxCurve startSize = new MinMaxCurve(1f);
        MinMaxGradient startColor = new MinMaxGradient(new Color(1f, 1f, 1f, 1f));
        float simulationSpeed = 1f;
        int maxParticles = 1000;
        bool emissionEnabled = true;
        MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        bool shapeEnabled = true;
        Vector3 shapeScale = new Vector3(1f, 1f, 1f);

        // Run state: lifetimes left per live particle, advanced lazily by scaled time * simulationSpeed.
        [System.NonSerialized] List<float> lifeLeft;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float systemTime;     // seconds since Play (simulation time)
        [System.NonSerialized] float lastUpdate;
        [System.NonSerialized] float emitCarry;      // fraction of a particle owed by rateOverTime

        public ParticleSystem()
        {
            lastUpdate = Time.time;
        }

        List<float> Particles { get { return lifeLeft ?? (lifeLeft = new List<float>()); } }

        // Play On Awake: the system starts whenever it is enabled; disabling stops it and drops its particles.
        internal override void Internal_OnEnable()
        {
            lastUpdate = Time.time;
            if (playOnAwake)
            {
                playing = true;
                systemTime = 0f;
            }
        }

        internal override void Internal_OnDisable()
        {
            playing = false;
            systemTime = 0f;
            emitCarry = 0f;
            Particles.Clear();
        }

        /// <summary>
        /// Simulation runs only when a member of this class calls this method, catching up all time
        /// since lastUpdate in one step, while Unity steps the system every frame; time that passes
        /// while the object is inactive in the hierarchy is skipped, not simulated.
        /// </summary>
        void Advance()
        {
            float now = Time.time;
            float dt = (now - lastUpdate) * simulationSpeed;
            lastUpdate = now;
            if (dt <= 0f || !gameObject.activeInHierarchy) return;
            List<float> p = Particles;
            for (int i = p.Count - 1; i >= 0; i--)
            {
                p[i] -= dt;
                if (p[i] <= 0f) p.RemoveAt(i);
            }
            if (!playing) return;
            float from = systemTime;
            systemTime += dt;
            float emitTime = dt;
            if (!looping)
            {
                emitTime = Mathf.Max(0f, Mathf.Min(systemTime, duration) - from);
                if (systemTime >= duration) playing = false;
            }
            if (emissionEnabled && emitTime > 0f)
            {
                emitCarry += rateOverTime.constant * emitTime;
                int n = (int)emitCarry;
                emitCarry -= n;
                for (int i = 0; i < n; i++) AddParticle(startLifetime.Evaluate(0f));
            }
        }

        void AddParticle(float lifetime)
        {
            if (lifetime <= 0f || Particles.Count >= maxParticles) return;
            Particles.Add(lifetime);
        }

        IEnumerable<ParticleSystem> WithChildren(bool withChildren)
        {
            if (!withChildren) return new[] { this };
            return GetComponentsInChildren<ParticleSystem>();
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public bool isPlaying { get { Advance(); return playing; } }
        public int particleCount { get { Advance(); return Particles.Count; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Advance();
                if (!ps.playing) ps.systemTime = 0f;
                ps.playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Advance();
                ps.playing = false;
                ps.systemTime = 0f;
                ps.emitCarry = 0f;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Advance();
                ps.Particles.Clear();
            }
        }

        public void Emit(int count)
        {
            Advance();
            for (int i = 0; i < count; i++) AddParticle(startLifetime.Evaluate(0f));
        }

        public void Emit(EmitParams emitParams, int count)
        {
            Advance();
            // Only the lifetime override has an effect here: position, velocity, colour and size
            // are kept in EmitParams but no particle stores them, while Unity gives emitted
            // particles those values.
            for (int i = 0; i < count; i++)
                AddParticle(emitParams.HasLifetime ? emitParams.startLifetime : startLifetime.Evaluate(0f));
        }
    }
}
