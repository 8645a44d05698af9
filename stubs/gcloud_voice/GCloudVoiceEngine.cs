// Stand-in for GCloud Voice's engine on a device with no microphone, no speaker and no voice service:
// recording makes no file, the service answers every request with its error code, and a file that exists "plays" at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace gcloud_voice
{
    internal sealed class GCloudVoiceEngine : IGCloudVoice
    {
        private const int Succ = 0;
        private const int ErrParam = 0x1001;
        private const int ErrMode = 0x1003;
        private const int ErrNeedInit = 0x1009;
        private const int ErrRecord = 0x3001;
        private const int ErrFileNotFound = 0x3006;

        private readonly Queue<Action> completions = new Queue<Action>();
        private bool inited;
        private GCloudVoiceMode mode = GCloudVoiceMode.RealTime;
        private string playingFile;

        public override event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public override event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public override event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public override event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;

        public override int SetAppInfo(string appID, string appKey, string openID)
        {
            // appKey is not checked here; the real engine needs it, along with appID and openID,
            // to reach the voice service.
            return string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(openID) ? ErrParam : Succ;
        }

        public override int Init()
        {
            inited = true;
            return Succ;
        }

        public override int SetMode(GCloudVoiceMode mode)
        {
            if (!inited)
            {
                return ErrNeedInit;
            }
            this.mode = mode;
            return Succ;
        }

        /// <summary>
        /// The timeout is ignored: the failure arrives at the next Poll however small msTimeout is,
        /// whereas the real engine uses it as the request's time limit.
        /// </summary>
        public override int ApplyMessageKey(int msTimeout)
        {
            int check = CheckMessagesMode();
            if (check != Succ)
            {
                return check;
            }
            // No voice service answers: the key request fails.
            completions.Enqueue(() => OnApplyMessageKeyComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SVR_ERR));
            return Succ;
        }

        /// <summary>
        /// The volume is ignored; the real engine sets the speaker volume from it.
        /// </summary>
        public override int SetSpeakerVolume(int vol)
        {
            return inited ? Succ : ErrNeedInit;
        }

        public override int StartRecording(string filePath)
        {
            int check = CheckMessagesMode();
            // No microphone: nothing is recorded and no file is written.
            return check != Succ ? check : ErrRecord;
        }

        public override int StopRecording()
        {
            return inited ? Succ : ErrNeedInit;
        }

        public override int UploadRecordedFile(string filePath, int msTimeout)
        {
            int check = CheckMessagesMode();
            if (check != Succ)
            {
                return check;
            }
            if (!File.Exists(filePath))
            {
                return ErrFileNotFound;
            }
            completions.Enqueue(() => OnUploadReccordFileComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_ERROR, filePath, string.Empty));
            return Succ;
        }

        public override int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout)
        {
            int check = CheckMessagesMode();
            if (check != Succ)
            {
                return check;
            }
            completions.Enqueue(() => OnDownloadRecordFileComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_ERROR, downloadFilePath, fileID));
            return Succ;
        }

        public override int PlayRecordedFile(string downloadFilePath)
        {
            int check = CheckMessagesMode();
            if (check != Succ)
            {
                return check;
            }
            if (!File.Exists(downloadFilePath))
            {
                return ErrFileNotFound;
            }
            // No speaker: the file plays through in no time.
            playingFile = downloadFilePath;
            completions.Enqueue(() =>
            {
                if (playingFile == downloadFilePath)
                {
                    playingFile = null;
                    OnPlayRecordFilComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_PLAYFILE_DONE, downloadFilePath);
                }
            });
            return Succ;
        }

        public override int StopPlayFile()
        {
            playingFile = null;
            return inited ? Succ : ErrNeedInit;
        }

        /// <summary>
        /// Pause and Resume change nothing here beyond the init check; the real engine suspends and
        /// restarts its voice work with them.
        /// </summary>
        public override int Pause()
        {
            return inited ? Succ : ErrNeedInit;
        }

        public override int Resume()
        {
            return inited ? Succ : ErrNeedInit;
        }

        /// <summary>
        /// Delivers the completions queued since the last poll, on the caller's thread.
        /// </summary>
        public override int Poll()
        {
            int count = completions.Count;
            for (int i = 0; i < count; i++)
            {
                completions.Dequeue()();
            }
            return Succ;
        }

        private int CheckMessagesMode()
        {
            if (!inited)
            {
                return ErrNeedInit;
            }
            return mode == GCloudVoiceMode.Messages ? Succ : ErrMode;
        }
    }
}
