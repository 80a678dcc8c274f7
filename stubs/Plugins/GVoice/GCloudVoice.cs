// Stand-in for Tencent's GVoice SDK (gcloud_voice; native, not available here): called members only. A recording is a short silent clip, an upload a file in a local folder under the writable folder named by its id (voice1, voice2, ... in upload order), a download a copy back; speech-to-text answers with a text. As in the SDK, results come through the events on Poll.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace gcloud_voice
{
    public enum GCloudVoiceErr
    {
        GCLOUD_VOICE_SUCC = 0,
        GCLOUD_VOICE_PARAM_INVALID = 0x1002,
        GCLOUD_VOICE_MODE_STATE_ERR = 0x1003,
        GCLOUD_VOICE_NEED_INIT = 0x1009,
        GCLOUD_VOICE_RECORDING_ERR = 0x3002,
        GCLOUD_VOICE_PATH_ACCESS_ERR = 0x3004,
        GCLOUD_VOICE_NEED_AUTHKEY = 0x3008,
    }

    public abstract class IGCloudVoice
    {
        public enum GCloudVoiceMode
        {
            RealTime = 0,
            Messages,
            Translation,
        }

        public enum GCloudVoiceCompleteCode
        {
            GV_ON_MESSAGE_KEY_APPLIED_SUCC = 7,
            GV_ON_UPLOAD_RECORD_DONE = 11,
            GV_ON_UPLOAD_RECORD_ERROR,
            GV_ON_DOWNLOAD_RECORD_DONE,
            GV_ON_DOWNLOAD_RECORD_ERROR,
            GV_ON_STT_SUCC,
            GV_ON_STT_APIERR = 17,
            GV_ON_PLAYFILE_DONE = 21,
        }

        public delegate void ApplyMessageKeyCompleteHandler(GCloudVoiceCompleteCode code);
        public delegate void UploadReccordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void DownloadRecordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void PlayRecordFilCompleteHandler(GCloudVoiceCompleteCode code, string filepath);
        public delegate void SpeechToTextHandler(GCloudVoiceCompleteCode code, string fileID, string result);

        public abstract event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public abstract event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public abstract event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public abstract event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;
        public abstract event SpeechToTextHandler OnSpeechToText;

        public abstract int SetAppInfo(string appID, string appKey, string openID);
        public abstract int Init();
        public abstract int SetMode(GCloudVoiceMode mode);
        public abstract int ApplyMessageKey(int msTimeout);
        public abstract int Poll();
        public abstract int StartRecording(string filePath);
        public abstract int StopRecording();
        public abstract int UploadRecordedFile(string filePath, int msTimeout);
        public abstract int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout);
        public abstract int PlayRecordedFile(string downloadFilePath);
        public abstract int StopPlayFile();
        public abstract int SpeechToText(string fileID, int msTimeout, int language);
    }

    public static class GCloudVoice
    {
        static LocalVoiceEngine s_Engine;

        public static IGCloudVoice GetEngine()
        {
            if (s_Engine == null)
            {
                s_Engine = new LocalVoiceEngine();
            }
            return s_Engine;
        }
    }

    // The service's side on this machine: uploads go to <writable folder>/gvoice/<file id>.
    sealed class LocalVoiceEngine : IGCloudVoice
    {
        public const string RecognizedText = "语音消息";
        const int SampleRate = 8000;
        const float MaxClipSeconds = 60f;

        public override event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public override event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public override event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public override event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;
        public override event SpeechToTextHandler OnSpeechToText;

        readonly Queue<Action> m_Results = new Queue<Action>();
        bool m_Initialized;
        bool m_KeyApplied;
        GCloudVoiceMode m_Mode = GCloudVoiceMode.RealTime;
        string m_RecordPath;
        float m_RecordStart;
        string m_PlayPath;
        float m_PlayEnd;

        static string ServiceFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "gvoice"); }
        }

        public override int SetAppInfo(string appID, string appKey, string openID)
        {
            // Only an empty appID or openID is rejected here. The appKey is not read and nothing
            // is stored, so no later call depends on these values, whereas the SDK uses them to
            // identify the game and the player to its service.
            return string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(openID) ? (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_INVALID : 0;
        }

        public override int Init()
        {
            m_Initialized = true;
            return 0;
        }

        public override int SetMode(GCloudVoiceMode mode)
        {
            if (!m_Initialized)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            }
            m_Mode = mode;
            return 0;
        }

        public override int ApplyMessageKey(int msTimeout)
        {
            if (m_Mode == GCloudVoiceMode.RealTime)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_MODE_STATE_ERR;
            }
            // msTimeout is ignored and no service is contacted: the key is granted at the next
            // Poll. Until then StartRecording and the upload, download and speech calls return
            // NEED_AUTHKEY. The SDK requests the key over the network and may report a timeout or
            // server error instead.
            m_Results.Enqueue(() =>
            {
                m_KeyApplied = true;
                if (OnApplyMessageKeyComplete != null)
                {
                    OnApplyMessageKeyComplete(GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC);
                }
            });
            return 0;
        }

        public override int Poll()
        {
            int count = m_Results.Count;
            for (int i = 0; i < count; i++)
            {
                m_Results.Dequeue()();
            }
            if (m_PlayPath != null && Time.unscaledTime >= m_PlayEnd)
            {
                string path = m_PlayPath;
                m_PlayPath = null;
                if (OnPlayRecordFilComplete != null)
                {
                    OnPlayRecordFilComplete(GCloudVoiceCompleteCode.GV_ON_PLAYFILE_DONE, path);
                }
            }
            return 0;
        }

        public override int StartRecording(string filePath)
        {
            if (!m_KeyApplied)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_AUTHKEY;
            }
            if (string.IsNullOrEmpty(filePath))
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_INVALID;
            }
            m_RecordPath = filePath;
            m_RecordStart = Time.unscaledTime;
            return 0;
        }

        // The clip lasts as long as the recording did, in silence (16-bit mono wav).
        public override int StopRecording()
        {
            if (m_RecordPath == null)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_RECORDING_ERR;
            }
            float seconds = Mathf.Clamp(Time.unscaledTime - m_RecordStart, 0.1f, MaxClipSeconds);
            int dataBytes = (int)(seconds * SampleRate) * 2;
            string path = m_RecordPath;
            m_RecordPath = null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var w = new BinaryWriter(File.Create(path)))
                {
                    w.Write(new[] { 'R', 'I', 'F', 'F' });
                    w.Write(36 + dataBytes);
                    w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                    w.Write(16);
                    w.Write((short)1);
                    w.Write((short)1);
                    w.Write(SampleRate);
                    w.Write(SampleRate * 2);
                    w.Write((short)2);
                    w.Write((short)16);
                    w.Write(new[] { 'd', 'a', 't', 'a' });
                    w.Write(dataBytes);
                    w.Write(new byte[dataBytes]);
                }
            }
            catch (IOException)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR;
            }
            return 0;
        }

        public override int UploadRecordedFile(string filePath, int msTimeout)
        {
            if (!m_KeyApplied)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_AUTHKEY;
            }
            if (!File.Exists(filePath))
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR;
            }
            // The copy and the id are made at once, during this call, and msTimeout is ignored;
            // only the callback waits for Poll. The SDK instead sends the file over the network
            // and takes the id from its server's answer.
            Directory.CreateDirectory(ServiceFolder);
            string fileId = "voice" + (Directory.GetFiles(ServiceFolder).Length + 1);
            File.Copy(filePath, Path.Combine(ServiceFolder, fileId));
            m_Results.Enqueue(() =>
            {
                if (OnUploadReccordFileComplete != null)
                {
                    OnUploadReccordFileComplete(GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE, filePath, fileId);
                }
            });
            return 0;
        }

        public override int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout)
        {
            if (!m_KeyApplied)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_AUTHKEY;
            }
            string stored = StoredFile(fileID);
            GCloudVoiceCompleteCode code = GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_ERROR;
            if (stored != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(downloadFilePath)));
                File.Copy(stored, downloadFilePath, true);
                code = GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE;
            }
            m_Results.Enqueue(() =>
            {
                if (OnDownloadRecordFileComplete != null)
                {
                    OnDownloadRecordFileComplete(code, downloadFilePath, fileID);
                }
            });
            return 0;
        }

        // Plays for the clip's length (its wav header's data size over its byte rate).
        public override int PlayRecordedFile(string downloadFilePath)
        {
            if (!File.Exists(downloadFilePath))
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR;
            }
            byte[] head = new byte[44];
            using (FileStream f = File.OpenRead(downloadFilePath))
            {
                if (f.Read(head, 0, head.Length) < head.Length)
                {
                    return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_INVALID;
                }
            }
            int byteRate = BitConverter.ToInt32(head, 28);
            float seconds = byteRate > 0 ? BitConverter.ToInt32(head, 40) / (float)byteRate : 0f;
            // No sound is played: only the path and the end time are kept, and Poll raises the
            // done event once that time has passed, whereas the SDK plays the recorded audio.
            m_PlayPath = downloadFilePath;
            m_PlayEnd = Time.unscaledTime + seconds;
            return 0;
        }

        public override int StopPlayFile()
        {
            m_PlayPath = null;
            return 0;
        }

        public override int SpeechToText(string fileID, int msTimeout, int language)
        {
            if (!m_KeyApplied)
            {
                return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_AUTHKEY;
            }
            // language and msTimeout are ignored and the file's content is never read, so every
            // stored id yields the same text. The SDK sends the voice to its recognition service
            // and returns what was said.
            bool known = StoredFile(fileID) != null;
            m_Results.Enqueue(() =>
            {
                if (OnSpeechToText != null)
                {
                    OnSpeechToText(known ? GCloudVoiceCompleteCode.GV_ON_STT_SUCC : GCloudVoiceCompleteCode.GV_ON_STT_APIERR, fileID, known ? RecognizedText : string.Empty);
                }
            });
            return 0;
        }

        // The uploaded file of that id, or null (an id is a plain name, never a path).
        static string StoredFile(string fileID)
        {
            if (string.IsNullOrEmpty(fileID) || fileID.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fileID.Contains(".."))
            {
                return null;
            }
            string path = Path.Combine(ServiceFolder, fileID);
            return File.Exists(path) ? path : null;
        }
    }
}
