// Stand-in for Unity's Animation, AnimationState, AnimationClip and WrapMode: clips by name (those a
// prefab list names, and a name played without a clip, are blank one-second clips), play /
// cross-fade / stop, and state time advancing each frame by Time.deltaTime * speed. Once (and
// Default) stops at the end; Loop and ClampForever keep counting (normalizedTime goes past 1, as in
// Unity: Loop wraps the pose, ClampForever holds it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        internal float clipLength = 1f;
        public WrapMode wrapMode;

        public float length
        {
            get { return clipLength; }
        }
    }

    public class AnimationState
    {
        internal AnimationClip stateClip;
        internal string stateName;
        internal float fadeTarget = 1f;
        internal float fadeRate;

        public float time;
        public float speed = 1f;
        public float weight;
        public bool enabled;
        public WrapMode wrapMode;

        public float length
        {
            get { return stateClip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal WrapMode EffectiveWrapMode
        {
            get
            {
                WrapMode m = wrapMode != WrapMode.Default ? wrapMode : stateClip.wrapMode;
                return m == WrapMode.Default ? WrapMode.Once : m;
            }
        }

        internal void Stop()
        {
            enabled = false;
            time = 0f;
            weight = 0f;
            fadeRate = 0f;
        }

        internal AnimationState Copy()
        {
            return (AnimationState)MemberwiseClone();
        }
    }

    public class Animation : Behaviour
    {
        private List<AnimationState> states = new List<AnimationState>();
        private bool autoPlayDone;

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        /// <summary>The names of the clips the model's art holds, as its prefab list gives them.</summary>
        private string[] clips;

        /// <summary>The state of the named clip; null for a name without a clip, as in Unity.</summary>
        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        /// <summary>The named state; a name without a clip gets a blank clip of 1 s (the art would hold it).</summary>
        private AnimationState State(string name)
        {
            AnimationState s = Find(name);
            if (s == null)
            {
                AnimationClip blank = new AnimationClip();
                blank.name = name;
                s = AddState(blank, name);
            }
            return s;
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.enabled); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                clip = new AnimationClip();
                clip.name = newName;
            }
            AnimationState s = Find(newName);
            if (s != null)
            {
                s.stateClip = clip;
            }
            else
            {
                AddState(clip, newName);
            }
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            if (Find(clip.name) == null)
            {
                AddState(clip, clip.name);
            }
            return Play(clip.name);
        }

        /// <summary>
        /// A name without a clip gets a blank one-second state here, and Play returns true. Unity
        /// returns false for an animation it cannot find.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState target = State(animation);
            // Every other playing state stops here. Unity's default play mode stops only those in
            // the same layer, and these states have no layer.
            foreach (AnimationState s in states)
            {
                if (s != target && s.enabled)
                {
                    s.Stop();
                }
            }
            if (!target.enabled)
            {
                target.time = 0f;
            }
            target.enabled = true;
            target.weight = 1f;
            target.fadeTarget = 1f;
            target.fadeRate = 0f;
            return true;
        }

        public void CrossFade(string animation, float fadeLength)
        {
            if (fadeLength <= 0f)
            {
                Play(animation);
                return;
            }
            // A name without a clip also gets a blank state here. Unity instead reports that the
            // animation state cannot be found and plays nothing.
            AnimationState target = State(animation);
            float rate = 1f / fadeLength;
            // All other playing states fade out here, not only those in the target's layer as with
            // Unity's default play mode.
            foreach (AnimationState s in states)
            {
                if (s != target && s.enabled)
                {
                    s.fadeTarget = 0f;
                    s.fadeRate = rate;
                }
            }
            if (!target.enabled)
            {
                target.time = 0f;
                target.weight = 0f;
                target.enabled = true;
            }
            target.fadeTarget = 1f;
            target.fadeRate = rate;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.Stop();
            }
        }

        private AnimationState Find(string name)
        {
            if (clips != null)
            {
                string[] named = clips;
                clips = null;
                foreach (string n in named)
                {
                    State(n);
                }
            }
            return states.Find(s => s.stateName == name);
        }

        private AnimationState AddState(AnimationClip c, string name)
        {
            AnimationState s = new AnimationState();
            s.stateClip = c;
            s.stateName = name;
            s.wrapMode = wrapMode;
            states.Add(s);
            return s;
        }

        internal override void EngineUpdate()
        {
            if (!autoPlayDone)
            {
                autoPlayDone = true;
                if (playAutomatically && clip != null && !isPlaying)
                {
                    Play();
                }
            }
            float dt = Time.deltaTime;
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled)
                {
                    continue;
                }
                if (s.fadeRate > 0f)
                {
                    float step = s.fadeRate * dt;
                    s.weight = s.weight < s.fadeTarget ? Math.Min(s.fadeTarget, s.weight + step) : Math.Max(s.fadeTarget, s.weight - step);
                    if (s.weight == s.fadeTarget)
                    {
                        s.fadeRate = 0f;
                        if (s.fadeTarget <= 0f)
                        {
                            s.Stop();
                            continue;
                        }
                    }
                }
                s.time += dt * s.speed;
                if (s.EffectiveWrapMode == WrapMode.Once && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
                {
                    s.Stop();
                }
            }
        }

        internal override void ResetForClone()
        {
            base.ResetForClone();
            autoPlayDone = false;
            states = states.ConvertAll(s => s.Copy());
        }
    }
}
