// Stand-in for GCloud Voice's IGCloudVoice (the voice engine the game drives: message key, record, upload, download, play).
namespace gcloud_voice
{
    /// <summary>
    /// The real class also declares real-time voice calls such as JoinTeamRoom and QuitRoom; this
    /// stub has none of them.
    /// </summary>
    public abstract class IGCloudVoice
    {
        /// <summary>
        /// The real enum also has codes for real-time room and other events; only these are
        /// declared here.
        /// </summary>
        public enum GCloudVoiceCompleteCode
        {
            GV_ON_MESSAGE_KEY_APPLIED_SUCC = 7,
            GV_ON_MESSAGE_KEY_APPLIED_SVR_ERR = 10,
            GV_ON_UPLOAD_RECORD_DONE = 11,
            GV_ON_UPLOAD_RECORD_ERROR = 12,
            GV_ON_DOWNLOAD_RECORD_DONE = 13,
            GV_ON_DOWNLOAD_RECORD_ERROR = 14,
            GV_ON_PLAYFILE_DONE = 18,
        }

        public delegate void ApplyMessageKeyCompleteHandler(GCloudVoiceCompleteCode code);
        public delegate void UploadReccordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void DownloadRecordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void PlayRecordFilCompleteHandler(GCloudVoiceCompleteCode code, string filepath);

        public abstract event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public abstract event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public abstract event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public abstract event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;

        public abstract int SetAppInfo(string appID, string appKey, string openID);
        public abstract int Init();
        public abstract int SetMode(GCloudVoiceMode mode);
        public abstract int ApplyMessageKey(int msTimeout);
        public abstract int SetSpeakerVolume(int vol);
        public abstract int StartRecording(string filePath);
        public abstract int StopRecording();
        public abstract int UploadRecordedFile(string filePath, int msTimeout);
        public abstract int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout);
        public abstract int PlayRecordedFile(string downloadFilePath);
        public abstract int StopPlayFile();
        public abstract int Pause();
        public abstract int Resume();
        public abstract int Poll();
    }
}
