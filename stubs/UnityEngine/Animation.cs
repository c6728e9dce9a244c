// Stands in for UnityEngine.Animation: legacy clip playback, tracked by name (nothing animates).
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        string playing;

        public bool isPlaying
        {
            get { return playing != null; }
        }

        public bool Play()
        {
            playing = name;
            return true;
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void CrossFade(string animation)
        {
            playing = animation;
        }

        public void CrossFade(string animation, float fadeLength)
        {
            playing = animation;
        }

        public void Stop()
        {
            playing = null;
        }

        public void Stop(string name)
        {
            if (playing == name)
                playing = null;
        }
    }
}
