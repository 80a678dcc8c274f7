// Stand-in for Unity's UnityEngine.Motion, AnimationClip, AnimationEvent and the legacy Animation component (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public class Motion : Object
    {
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
    }

    public sealed class AnimationClip : Motion
    {
        private readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        public AnimationClip()
        {
            name = string.Empty;
            frameRate = 60f;
        }

        public float length { get; set; }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
            set
            {
                m_events.Clear();
                if (value != null)
                {
                    m_events.AddRange(value);
                }
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null)
            {
                m_events.Add(evt);
            }
        }

    }

    public sealed class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
            speed = 1f;
            weight = 1f;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// Nothing in this stub advances a state's time, so a state stays enabled and isPlaying
        /// stays true until Stop or another Play. In Unity, a clip that does not loop stops at its
        /// end.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                foreach (var state in m_states.Values)
                {
                    if (state.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return name != null && m_states.TryGetValue(name, out state) ? state : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null)
            {
                return;
            }
            m_states[newName] = new AnimationState(newName, clip);
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            string clipName = clip.name ?? string.Empty;
            if (!m_states.ContainsKey(clipName))
            {
                AddClip(clip, clipName);
            }
            return Play(clipName);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (var other in m_states.Values)
            {
                if (other != state)
                {
                    other.enabled = false;
                }
            }
            state.enabled = true;
            state.time = 0f;
            state.normalizedTime = 0f;
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public void Stop()
        {
            foreach (var state in m_states.Values)
            {
                state.enabled = false;
                state.time = 0f;
                state.normalizedTime = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
            {
                state.enabled = false;
                state.time = 0f;
                state.normalizedTime = 0f;
            }
        }
    }
}
