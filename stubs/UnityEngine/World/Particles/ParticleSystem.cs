// Stand-in for Unity's UnityEngine.ParticleSystem and its modules (engine not available here): called members only.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3
    }

    public sealed class ParticleSystem : Component
    {
        private bool m_playing;
        private bool m_paused;
        private bool m_emissionEnabled = true;
        private float m_duration = 5f;
        private bool m_loop = true;
        private bool m_prewarm;
        private MinMaxCurve m_startDelay = 0f;
        private bool m_playOnAwake = true;

        public struct MinMaxCurve
        {
            private ParticleSystemCurveMode m_mode;
            private float m_constantMin;
            private float m_constantMax;

            public MinMaxCurve(float constant)
            {
                m_mode = ParticleSystemCurveMode.Constant;
                m_constantMin = constant;
                m_constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                m_mode = ParticleSystemCurveMode.TwoConstants;
                m_constantMin = min;
                m_constantMax = max;
            }

            public ParticleSystemCurveMode mode { get { return m_mode; } set { m_mode = value; } }
            public float constant { get { return m_constantMax; } set { m_constantMin = value; m_constantMax = value; } }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem system)
            {
                m_system = system;
            }

            public float duration { get { return m_system.m_duration; } set { m_system.m_duration = value; } }
            public bool loop { get { return m_system.m_loop; } set { m_system.m_loop = value; } }
            public bool prewarm { get { return m_system.m_prewarm; } set { m_system.m_prewarm = value; } }
            public MinMaxCurve startDelay { get { return m_system.m_startDelay; } set { m_system.m_startDelay = value; } }
            public bool playOnAwake { get { return m_system.m_playOnAwake; } set { m_system.m_playOnAwake = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled { get { return m_system.m_emissionEnabled; } set { m_system.m_emissionEnabled = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public float duration { get { return m_duration; } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public float startDelay { get { return m_startDelay.constant; } set { m_startDelay = value; } }

        /// <summary>
        /// isPlaying stays true from Play until Stop or Pause, even when loop is off, unlike Unity,
        /// where a non-looping system stops playing once its duration and particles are done.
        /// </summary>
        public bool isPlaying { get { return m_playing && !m_paused; } }
        public bool isPaused { get { return m_paused; } }
        /// <summary>
        /// Only Play and Stop write time in this class, both to 0, so it does not advance during
        /// play as Unity's does.
        /// </summary>
        public float time { get; set; }

        private ParticleSystem[] Targets(bool withChildren)
        {
            if (withChildren)
            {
                var all = GetComponentsInChildren<ParticleSystem>();
                if (all != null && all.Length > 0)
                {
                    return all;
                }
            }
            return new[] { this };
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (var system in Targets(withChildren))
            {
                if (!system.m_paused)
                {
                    system.time = 0f;
                }
                system.m_playing = true;
                system.m_paused = false;
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        /// <summary>
        /// stopBehavior is ignored and both behaviours act alike, whereas Unity clears live
        /// particles only for StopEmittingAndClear.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var system in Targets(withChildren))
            {
                system.m_playing = false;
                system.m_paused = false;
                system.time = 0f;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (var system in Targets(withChildren))
            {
                system.m_paused = true;
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// Empty here, while Unity removes the system's live particles.
        /// </summary>
        public void Clear(bool withChildren)
        {
        }

    }
}
