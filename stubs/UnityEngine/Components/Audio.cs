// Stand-in for Unity's AudioSource, AudioClip and AudioListener: the play state is kept and a playing
// source's time advances in real time (audio ignores Time.timeScale); a one-shot clip runs beside it;
// nothing is heard. A blank clip is one second long.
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

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        private bool playing;
        private bool paused;
        private bool awakeDone;
        internal AudioClip lastOneShot;
        internal float oneShotLeft;

        public bool isPlaying
        {
            get { return (playing && !paused) || oneShotLeft > 0f; }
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
            oneShotLeft = 0f;
        }

        public void Pause()
        {
            paused = playing;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                lastOneShot = clip;
                oneShotLeft = Math.Max(oneShotLeft, clip.length);
            }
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
            if (AudioListener.pause)
            {
                return;
            }
            float dt = Time.unscaledDeltaTime * Math.Abs(pitch);
            oneShotLeft = Math.Max(0f, oneShotLeft - dt);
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
