// Stand-in for Unity's AudioSource (a sound player; keeps its playing state and volume, plays no sound).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private float m_Volume = 1f;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
