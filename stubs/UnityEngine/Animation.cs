// Stands in for Unity's animation types (Animation, AnimationState/Clip/Event/Curve, Animator): nothing plays; values set are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2 }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!m_states.TryGetValue(name, out var state))
                    m_states[name] = state = new AnimationState { clip = new AnimationClip { name = name } };
                return state;
            }
        }

        public bool Play(string animation) => false;
        public bool IsPlaying(string name) => false;
        public void Blend(string animation) { }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip != null ? clip.length : 0f;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent evt) { }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public class AnimationCurve
    {
        public float Evaluate(float time) => 0f;
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
    }
}
