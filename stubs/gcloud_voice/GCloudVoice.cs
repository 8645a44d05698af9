// Stand-in for GCloud Voice's GCloudVoice entry point (hands out the one voice engine).
namespace gcloud_voice
{
    public static class GCloudVoice
    {
        private static IGCloudVoice engine;

        public static IGCloudVoice GetEngine()
        {
            if (engine == null)
            {
                engine = new GCloudVoiceEngine();
            }
            return engine;
        }
    }
}
