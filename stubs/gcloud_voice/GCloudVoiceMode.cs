// Stand-in for GCloud Voice's GCloudVoiceMode (the engine's working mode).
namespace gcloud_voice
{
    public enum GCloudVoiceMode
    {
        RealTime = 0,
        Messages = 1,
    }
}
