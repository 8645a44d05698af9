// Stand-in for Unity's AudioListener (the master volume; no sound plays).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = Mathf.Clamp01(value); }
        }
    }
}
