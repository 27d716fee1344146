// Stand-in for Unity's AudioSource and AudioClip: the play state is kept and a playing source's time
// advances in real time (audio ignores Time.timeScale); nothing is heard. A blank clip is one second
// long.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float clipLength = 1f;

        public float length
        {
            get { return clipLength; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        private bool playing;
        private bool paused;
        private bool awakeDone;

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        public void Play()
        {
            awakeDone = true;
            if (!paused)
            {
                time = 0f;
            }
            paused = false;
            playing = clip != null;
        }

        public void Stop()
        {
            awakeDone = true;
            playing = paused = false;
            time = 0f;
        }

        public void Pause()
        {
            paused = playing;
        }

        internal override void EngineUpdate()
        {
            if (!awakeDone)
            {
                awakeDone = true;
                if (playOnAwake)
                {
                    Play();
                }
            }
            float dt = Time.unscaledDeltaTime * Math.Abs(pitch);
            if (clip == null)
            {
                playing = paused = false;
            }
            if (!playing || paused)
            {
                return;
            }
            time += dt;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    playing = false;
                    time = 0f;
                }
            }
        }
    }
}
