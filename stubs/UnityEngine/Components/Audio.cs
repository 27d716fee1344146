// Stand-in for Unity's AudioSource and AudioClip: the play state is kept and a playing source's time
// advances in real time (audio ignores Time.timeScale); nothing is heard. A blank clip is one second
// long.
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
        public bool loop;
        public bool playOnAwake = true;
        private float time;
        private bool playing;
        private bool awakeDone;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            awakeDone = true;
            time = 0f;
            playing = clip != null;
        }

        public void Stop()
        {
            awakeDone = true;
            playing = false;
            time = 0f;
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
            if (clip == null)
            {
                playing = false;
            }
            if (!playing)
            {
                return;
            }
            time += Time.unscaledDeltaTime;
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
