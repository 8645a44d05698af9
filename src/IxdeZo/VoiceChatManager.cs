using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;
using System.IO;

#if UNITY_ANDROID
using gcloud_voice;
#elif UNITY_IPHONE
using gcloud_voice_ios;
#endif

namespace IxdeZo {
	public class VoiceChatManager : MonoSingleton<VoiceChatManager>
	{
		private IGCloudVoice _edVoiceEngine;
		private string _curPlayingFileId;

		private string _basePath {
			get {
				return Application.persistentDataPath + "/";
			}
		}

		public void Init() {
			_edVoiceEngine = GCloudVoice.GetEngine();

			_edVoiceEngine.SetAppInfo ("YOUR_GCLOUD_APP_ID","YOUR_GCLOUD_APP_KEY", SystemInfo.deviceUniqueIdentifier);
			_edVoiceEngine.Init ();
			_edVoiceEngine.SetMode (GCloudVoiceMode.Messages);
			_edVoiceEngine.ApplyMessageKey (5000);

			// NOTE: set a loud volume
			_edVoiceEngine.SetSpeakerVolume (350);

			_edVoiceEngine.OnApplyMessageKeyComplete += delegate(IGCloudVoice.GCloudVoiceCompleteCode code) {
				if(code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC) {
					Debug.Log("OnApplyMessageKeyComplete success");
				}
				else {
					Debug.Log("OnApplyMessageKeyComplete error");
				}
			};

			_edVoiceEngine.OnUploadReccordFileComplete += delegate(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath,string fileid) {
				if(code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE) {
					Debug.Log("OnUploadRecordFile success");
					MessageManager.Instance.CastEvent("VoiceChat", "UploadSuccess", MMUIHelper.Hash("FileId", fileid));
				}
				else {
					Debug.Log("OnUploadRecordFile error");
					MessageManager.Instance.CastEvent("VoiceChat", "UploadFail", MMUIHelper.Hash("FileId", fileid));
				}
			};


			_edVoiceEngine.OnDownloadRecordFileComplete += delegate(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid) {
				if(code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE) {
					Debug.Log("OnDownloadRecordFile success");
					MessageManager.Instance.CastEvent("VoiceChat", "DownloadSuccess", MMUIHelper.Hash("FileId", fileid));
					PlayRecordedFile(fileid);
				}
				else {
					Debug.Log("OnDownloadRecordFile error");
					MessageManager.Instance.CastEvent("VoiceChat", "DownloadFail", MMUIHelper.Hash("FileId", fileid));
				}
			};

			_edVoiceEngine.OnPlayRecordFilComplete += delegate(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath) {
				if(code == IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_PLAYFILE_DONE) {
					Debug.Log("OnPlayFile Success");
					MessageManager.Instance.CastEvent("VoiceChat", "StopPlayFile", MMUIHelper.Hash("FileId", _curPlayingFileId));
				}
				else {
					Debug.Log("OnPlayFile error");
					MessageManager.Instance.CastEvent("VoiceChat", "PlayFileError");
				}
			};
		}

		public void StartRecording() {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.StartRecording(_basePath + "myVoice");
				MessageManager.Instance.CastEvent("VoiceChat", "StartRecording");
			}
		}

		public void StopRecording() {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.StopRecording();
				MessageManager.Instance.CastEvent("VoiceChat", "FinishRecording");
			}
		}

		public void CancelRecording() {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.StopRecording();
				MessageManager.Instance.CastEvent("VoiceChat", "CancelRecording");
			}
		}

		public void UploadRecordedFile() {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.UploadRecordedFile(_basePath + "myVoice", 5000);
			}
		}

		public void DownloadRecordedFile(string fileId) {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.DownloadRecordedFile(fileId, _basePath + fileId, 5000);
			}
		}

		public void TryPlayRecordedFile(string fileId) {
			if(_edVoiceEngine != null) {
				if(File.Exists(_basePath + fileId)) {
					_edVoiceEngine.PlayRecordedFile(_basePath + fileId);
					_curPlayingFileId = fileId;
					MessageManager.Instance.CastEvent("VoiceChat", "StartPlayFile", MMUIHelper.Hash("FileId", fileId));
				}
				else {
					DownloadRecordedFile(fileId);
				}
			}
		}

		public void PlayRecordedFile(string fileId) {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.PlayRecordedFile(_basePath + fileId);
				_curPlayingFileId = fileId;
				MessageManager.Instance.CastEvent("VoiceChat", "StartPlayFile", MMUIHelper.Hash("FileId", fileId));
			}
		}

		public void StopPlaying() {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.StopPlayFile();
				MessageManager.Instance.CastEvent("VoiceChat", "StopPlayFile", MMUIHelper.Hash("FileId", _curPlayingFileId));
				_curPlayingFileId = null;
			}
		}

		void OnApplicationPause(bool pauseStatus)
		{
			Debug.Log("Voice OnApplicationPause: " + pauseStatus);
			if(pauseStatus) {
				if(_edVoiceEngine != null) {
					_edVoiceEngine.Pause();
				}
			}
			else {
				if(_edVoiceEngine != null) {
					_edVoiceEngine.Resume();
				}
			}
		}

		void OnApplicationQuit ()
		{
			if(_edVoiceEngine != null) {
				_edVoiceEngine.StopPlayFile();
			}
		}

		void Update() {
			if(_edVoiceEngine != null) {
				_edVoiceEngine.Poll();
			}

			if (Input.GetKeyDown(KeyCode.R))
			{
				StartRecording();
			}
			if (Input.GetKeyUp(KeyCode.R))
			{
				StopRecording();
			}
			if (Input.GetKeyDown(KeyCode.U))
			{
				UploadRecordedFile();
			}
		}
	}
}
