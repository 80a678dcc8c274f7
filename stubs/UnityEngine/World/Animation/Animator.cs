// Stand-in for Unity's UnityEngine.Animator and its state/parameter types (engine not available here): called members only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; } = string.Empty;
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        private int m_fullPath;
        private int m_shortName;
        private float m_normalizedTime;
        private float m_length;
        private float m_speed;
        private int m_tag;
        private bool m_loop;

        internal AnimatorStateInfo(int fullPath, int shortName, float normalizedTime, float length, float speed, int tag, bool loop)
        {
            m_fullPath = fullPath;
            m_shortName = shortName;
            m_normalizedTime = normalizedTime;
            m_length = length;
            m_speed = speed;
            m_tag = tag;
            m_loop = loop;
        }

        public int fullPathHash { get { return m_fullPath; } }
        public int shortNameHash { get { return m_shortName; } }
        public int nameHash { get { return m_fullPath; } }
        public float normalizedTime { get { return m_normalizedTime; } }
        public float length { get { return m_length; } }
        public float speed { get { return m_speed; } }
        public bool loop { get { return m_loop; } }

        public bool IsTag(string tag)
        {
            return Animator.StringToHash(tag) == m_tag;
        }
    }

    public class Animator : Behaviour
    {
        private sealed class LayerState
        {
            public int fullPathHash;
            public int shortNameHash;
            public float normalizedTime;
            public float weight;
        }

        private static readonly uint[] s_crcTable = BuildCrcTable();

        private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> m_triggers = new Dictionary<int, bool>();
        private readonly List<LayerState> m_layers = new List<LayerState>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorCullingMode cullingMode { get; set; } = AnimatorCullingMode.AlwaysAnimate;

        public bool isInitialized
        {
            get { return runtimeAnimatorController != null && isActiveAndEnabled; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var controller = runtimeAnimatorController;
                return controller != null ? controller.GetParameters() : new AnimatorControllerParameter[0];
            }
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            if (name != null)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
                for (int i = 0; i < bytes.Length; i++)
                {
                    crc = s_crcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
                }
            }
            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        private static string LayerName(int layerIndex)
        {
            return layerIndex <= 0 ? "Base Layer" : "Layer " + layerIndex;
        }

        private LayerState Layer(int layerIndex)
        {
            if (layerIndex < 0)
            {
                layerIndex = 0;
            }
            while (m_layers.Count <= layerIndex)
            {
                m_layers.Add(new LayerState { weight = m_layers.Count == 0 ? 1f : 0f });
            }
            return m_layers[layerIndex];
        }

        /// <summary>
        /// In this stub, any name or id is stored and unknown ones read back as 0 or false. Unity
        /// logs a warning for a parameter that the controller lacks.
        /// </summary>
        public void SetFloat(string name, float value) { m_floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public float GetFloat(int id)
        {
            float value;
            return m_floats.TryGetValue(id, out value) ? value : 0f;
        }

        public void SetInteger(string name, int value) { m_ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id)
        {
            int value;
            return m_ints.TryGetValue(id, out value) ? value : 0;
        }

        public void SetBool(string name, bool value) { m_bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool value;
            if (m_bools.TryGetValue(id, out value))
            {
                return value;
            }
            return m_triggers.TryGetValue(id, out value) && value;
        }

        /// <summary>
        /// In this stub, a trigger stays set until ResetTrigger, while Unity clears it when a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_triggers[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_triggers[id] = true; }
        public void ResetTrigger(string name) { m_triggers[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_triggers[id] = false; }

        /// <summary>
        /// In this stub, any name is accepted and a negative layer means layer 0. Unity searches
        /// the layers for the state when the layer is -1, and it warns and does nothing for a state
        /// it cannot find.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int layerIndex = layer < 0 ? 0 : layer;
            string shortName = stateName ?? string.Empty;
            string fullPath = shortName;
            int dot = shortName.LastIndexOf('.');
            if (dot >= 0)
            {
                shortName = shortName.Substring(dot + 1);
            }
            else
            {
                fullPath = LayerName(layerIndex) + "." + shortName;
            }
            SetState(layerIndex, StringToHash(fullPath), StringToHash(shortName), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int layerIndex = layer < 0 ? 0 : layer;
            SetState(layerIndex, stateNameHash, stateNameHash, normalizedTime);
        }

        private void SetState(int layerIndex, int fullPath, int shortName, float normalizedTime)
        {
            var state = Layer(layerIndex);
            bool sameState = state.fullPathHash == fullPath || state.shortNameHash == shortName;
            state.fullPathHash = fullPath;
            state.shortNameHash = shortName;
            if (!float.IsNegativeInfinity(normalizedTime))
            {
                state.normalizedTime = normalizedTime;
            }
            else if (!sameState)
            {
                state.normalizedTime = 0f;
            }
        }

        /// <summary>
        /// In this stub, length and speed are fixed at 1, loop at false and the tag hash at 0.
        /// Unity reads these from the playing state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var state = Layer(layerIndex);
            return new AnimatorStateInfo(state.fullPathHash, state.shortNameHash, state.normalizedTime, 1f, 1f, 0, false);
        }


        /// <summary>
        /// In this stub, normalizedTime grows by deltaTime times speed, as if every state lasted
        /// one second, and no transitions or StateMachineBehaviour callbacks run, unlike Unity.
        /// </summary>
        public void Update(float deltaTime)
        {
            foreach (var state in m_layers)
            {
                state.normalizedTime += deltaTime * speed;
            }
        }

        /// <summary>
        /// In this stub this is always null, while Unity returns the first matching behaviour of
        /// the controller.
        /// </summary>
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return null;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>
        /// Nothing fills these clips, so a plain controller here always gives empty clip and
        /// parameter arrays, unlike a real controller asset in Unity.
        /// </summary>
        private AnimationClip[] m_clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips
        {
            get { return (AnimationClip[])m_clips.Clone(); }
        }

        internal virtual AnimatorControllerParameter[] GetParameters()
        {
            return new AnimatorControllerParameter[0];
        }
    }

    public class AnimationClipPair
    {
        public AnimationClip originalClip;
        public AnimationClip overrideClip;
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly List<AnimationClip> m_originals = new List<AnimationClip>();
        private readonly Dictionary<AnimationClip, AnimationClip> m_overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController()
        {
            name = string.Empty;
        }

        public AnimatorOverrideController(RuntimeAnimatorController controller) : this()
        {
            runtimeAnimatorController = controller;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        private List<AnimationClip> Originals()
        {
            var result = new List<AnimationClip>();
            if (runtimeAnimatorController != null)
            {
                foreach (var clip in runtimeAnimatorController.animationClips)
                {
                    if (clip != null && !result.Contains(clip))
                    {
                        result.Add(clip);
                    }
                }
            }
            foreach (var clip in m_originals)
            {
                if (!result.Contains(clip))
                {
                    result.Add(clip);
                }
            }
            return result;
        }

        public override AnimationClip[] animationClips
        {
            get
            {
                var originals = Originals();
                var result = new AnimationClip[originals.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = this[originals[i]] ?? originals[i];
                }
                return result;
            }
        }

        internal override AnimatorControllerParameter[] GetParameters()
        {
            return runtimeAnimatorController != null ? runtimeAnimatorController.GetParameters() : base.GetParameters();
        }

        public AnimationClip this[AnimationClip clip]
        {
            get
            {
                AnimationClip value;
                return clip != null && m_overrides.TryGetValue(clip, out value) ? value : null;
            }
            set
            {
                if (clip == null)
                {
                    return;
                }
                if (!m_originals.Contains(clip))
                {
                    m_originals.Add(clip);
                }
                m_overrides[clip] = value;
            }
        }

        public AnimationClip this[string name]
        {
            get
            {
                foreach (var clip in Originals())
                {
                    if (clip.name == name)
                    {
                        return this[clip];
                    }
                }
                return null;
            }
            set
            {
                foreach (var clip in Originals())
                {
                    if (clip.name == name)
                    {
                        this[clip] = value;
                        return;
                    }
                }
            }
        }

        public AnimationClipPair[] clips
        {
            get
            {
                var originals = Originals();
                var result = new AnimationClipPair[originals.Count];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = new AnimationClipPair { originalClip = originals[i], overrideClip = this[originals[i]] };
                }
                return result;
            }
            set
            {
                m_originals.Clear();
                m_overrides.Clear();
                if (value == null)
                {
                    return;
                }
                foreach (var pair in value)
                {
                    if (pair != null)
                    {
                        this[pair.originalClip] = pair.overrideClip;
                    }
                }
            }
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
