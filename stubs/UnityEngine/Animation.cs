// Stand-in for the Unity engine's Animation component, its states and clips: no art, so each clip
// named is a blank clip 1 s long. A playing state's time advances each frame by deltaTime * speed,
// as its wrap mode says; a copy made by CrossFadeQueued compares equal to null once it has played.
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
        internal Animation owner;
        internal AnimationClip stateClip = new AnimationClip();
        internal bool played;
        int direction = 1;

        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; } = WrapMode.Once;
        public float time { get; set; }
        public float length { get { return stateClip.length; } }
        public int layer { get; set; }

        /// <summary>Whether the state is playing.</summary>
        public bool enabled { get; set; }

        public float weight { get; set; } = 1f;
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        public string name { get; set; }
        public AnimationClip clip { get { return stateClip; } }

        /// <summary>A copy played from the start, as CrossFadeQueued makes.</summary>
        internal AnimationState PlayingCopy()
        {
            return new AnimationState
            {
                owner = owner, stateClip = stateClip, speed = speed, wrapMode = wrapMode, layer = layer,
                weight = weight, name = name, enabled = true
            };
        }

        /// <summary>Moves a playing state on by dt; a Once state stops and rewinds when it passes its end.</summary>
        internal void Advance(float dt)
        {
            if (!enabled) return;
            float end = length;
            float step = dt * speed * (wrapMode == WrapMode.PingPong ? direction : 1);
            time += step;
            if (wrapMode == WrapMode.Loop)
            {
                time %= end;
                if (time < 0) time += end;
            }
            else if (wrapMode == WrapMode.PingPong)
            {
                if (time > end || time < 0)
                {
                    time = time > end ? 2 * end - time : -time;
                    direction = -direction;
                }
            }
            else if (wrapMode == WrapMode.ClampForever) time = Mathf.Clamp(time, 0, end);
            else if ((step > 0 && time >= end) || (step < 0 && time <= 0))
            {
                enabled = false;
                time = 0;
            }
        }

        static bool Gone(AnimationState s)
        {
            return ReferenceEquals(s, null) || s.played || (!ReferenceEquals(s.owner, null) && s.owner.destroyed);
        }

        public static implicit operator bool(AnimationState exists) { return !Gone(exists); }

        public static bool operator ==(AnimationState x, AnimationState y)
        {
            bool xNull = Gone(x), yNull = Gone(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(AnimationState x, AnimationState y) { return !(x == y); }

        public override bool Equals(object other) { return other is AnimationState ? this == (AnimationState)other : other == null && Gone(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly List<AnimationState> order = new List<AnimationState>();
        readonly List<AnimationState> copies = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    states[name] = s = new AnimationState { name = name, owner = this };
                    order.Add(s);
                }
                return s;
            }
        }

        /// <summary>Plays the first clip, if the animation has any.</summary>
        public void Play()
        {
            if (order.Count > 0) order[0].enabled = true;
        }

        public void Play(string animation) { this[animation].enabled = true; }
        public void CrossFade(string animation) { this[animation].enabled = true; }
        public void CrossFade(string animation, float fadeLength) { this[animation].enabled = true; }

        /// <summary>A new copy of the state, playing from its start; once it has played it compares equal to null.</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            AnimationState copy = this[animation].PlayingCopy();
            copies.Add(copy);
            return copy;
        }

        internal override void Tick()
        {
            if (!enabled) return;
            foreach (AnimationState s in order) s.Advance(Time.deltaTime);
            foreach (AnimationState s in copies.ToArray())
            {
                s.Advance(Time.deltaTime);
                if (s.enabled) continue;
                s.played = true;
                copies.Remove(s);
            }
        }
    }
}
