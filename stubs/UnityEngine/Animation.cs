// Stand-in for the Unity engine's Animation component: no art, so each clip named is a blank clip
// 1 s long. Plain declarations for now: states hold their values and do not advance.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length { get { return 1f; } }
    }

    public sealed class AnimationState
    {
        internal AnimationClip stateClip = new AnimationClip();

        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; } = WrapMode.Once;
        public float time { get; set; }
        public float length { get { return stateClip.length; } }
        public int layer { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public string name { get; set; }
        public AnimationClip clip { get { return stateClip; } }

        public static implicit operator bool(AnimationState exists) { return !ReferenceEquals(exists, null); }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public void Play() { }
        public void Play(string animation) { }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return this[animation]; }
    }
}
