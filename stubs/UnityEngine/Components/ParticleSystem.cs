// Stand-in for Unity's ParticleSystem (Shuriken) and the legacy ParticleEmitter: play state and
// playback time advancing with the frames (a looping system of 5 s by default, as Unity makes one);
// no particles are drawn.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        internal float duration = 5f;
        internal bool loop = true;
        internal bool playOnAwake = true;
        internal float time;
        public float playbackSpeed = 1f;
        public bool enableEmission = true;
        private bool playing;
        private bool awakeDone;

        /// <summary>Starts from the beginning unless already playing.</summary>
        public void Play()
        {
            if (!playing)
            {
                time = 0f;
            }
            playing = true;
            awakeDone = true;
        }

        public void Stop()
        {
            playing = false;
            awakeDone = true;
        }

        /// <summary>Removes the particles alive now (none are kept); the play state stays.</summary>
        public void Clear()
        {
        }

        /// <summary>Advances the system by t seconds (times playbackSpeed), from its start when restart is set.</summary>
        public void Simulate(float t, bool withChildren, bool restart = true)
        {
            if (restart)
            {
                time = 0f;
            }
            Advance(t * playbackSpeed);
            playing = false;
            awakeDone = true;
        }

        private void Advance(float dt)
        {
            time += dt;
            if (time >= duration)
            {
                if (loop && duration > 0f)
                {
                    time %= duration;
                }
                else
                {
                    time = duration;
                    playing = false;
                }
            }
        }

        internal override void EngineUpdate()
        {
            if (!awakeDone)
            {
                awakeDone = true;
                playing = playOnAwake;
            }
            if (playing)
            {
                Advance(Time.deltaTime * playbackSpeed);
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool enabled = true;
        public bool emit = true;

        /// <summary>Removes the particles alive now (none are kept).</summary>
        public void ClearParticles()
        {
        }
    }
}
