// Stand-in for the Unity engine's Animator (bool parameters, Play, state info on game time), ParticleSystem
// (play with a duration) and renderers (blank materials and sprites).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Tag;
        internal float m_NormalizedTime;

        /// <summary>Elapsed state time over its length (1 s); keeps growing past 1.</summary>
        public float normalizedTime { get { return m_NormalizedTime; } }

        public bool IsTag(string tag) { return m_Tag == tag; }
    }

    /// <summary>A state machine of one layer driven by the bool parameters the fish use: "dead" enters a state
    /// tagged "dead", else "hit" enters "beHit", else the looped "swim" state. Play(hash) enters an untagged state.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        string m_Tag = "swim";
        double m_StateStart = Time.s_Time;
        double m_Offset;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
            string tag = GetBool("dead") ? "dead" : GetBool("hit") ? "beHit" : "swim";
            if (tag != m_Tag) Enter(tag, 0f);
        }

        public bool GetBool(string name)
        {
            bool v;
            return m_Bools.TryGetValue(name, out v) && v;
        }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }

        /// <summary>Enters the state (its tag reads as none) at normalizedTime.</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { Enter("", normalizedTime); }

        /// <summary>Advances the current state by deltaTime seconds.</summary>
        public void Update(float deltaTime) { m_Offset += deltaTime; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            info.m_Tag = m_Tag;
            info.m_NormalizedTime = (float)(Time.s_Time - m_StateStart + m_Offset);
            return info;
        }

        void Enter(string tag, float normalizedTime)
        {
            m_Tag = tag;
            m_StateStart = Time.s_Time;
            m_Offset = normalizedTime;
        }

        /// <summary>As Unity does when an Animator is disabled: parameters and state go back to the defaults.</summary>
        internal override void OnSwitched(bool on)
        {
            if (on) return;
            m_Bools.Clear();
            Enter("swim", 0f);
        }
    }

    public class ParticleSystem : Component
    {
        double m_Start = double.NegativeInfinity;
        bool m_Playing;

        /// <summary>Seconds one play lasts (default 1).</summary>
        public float duration = 1f;

        public bool isPlaying { get { return m_Playing && Time.s_Time - m_Start < duration; } }

        /// <summary>Plays this system and the ones below it, as Unity does.</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.m_Playing = true;
                ps.m_Start = Time.s_Time;
            }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_SharedMaterial;
        Material[] m_Materials;

        /// <summary>A blank material unless one was set.</summary>
        public Material sharedMaterial
        {
            get
            {
                if (!Object.Alive(m_SharedMaterial)) m_SharedMaterial = new Material { name = name };
                return m_SharedMaterial;
            }
        }

        public Material[] materials
        {
            get
            {
                if (m_Materials == null) m_Materials = new[] { sharedMaterial };
                return m_Materials;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}
