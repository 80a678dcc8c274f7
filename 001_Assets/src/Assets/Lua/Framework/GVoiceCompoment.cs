/*
 * Wraps the GCloudVoice engine for chat voice: it records to one fixed file, uploads it, converts
 * it to text, and downloads and plays other clips. All state is static. The first access to Engine
 * creates a persistent GameObject carrying this component, and its Update polls the engine so
 * completion events fire. Uploads and text results are matched to the sender's details through a
 * queue and then a map keyed by file id. Errors go to the settable handler, or to the Unity log
 * when none is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using gcloud_voice;
using UnityEngine;

namespace Framework
{
    public class GVoiceCompoment : MonoBehaviour
    {
        public delegate void TranslatorCompleteHandler(string fileId, string result, int len, bool isPublic, int channel, ChatActorInfo info);

        const string AppId = "YOUR_GVOICE_APPID";
        const string AppKey = "YOUR_GVOICE_APPKEY";
        const int TimeoutMs = 6000;
        const int LanguageChinese = 0;

        /// <summary>
        /// Holds the send details given to StartHand until the text result can be passed on with
        /// them.
        /// </summary>
        class Hand
        {
            public int Len;
            public bool IsPublic;
            public int Channel;
            public ChatActorInfo Info;
        }

        static GVoiceCompoment s_Instance;
        static IGCloudVoice s_Engine;
        static Action<string> s_ErrorHandler;
        static TranslatorCompleteHandler s_TranslatorCompleteHandler;
        /// <summary>
        /// Send details for uploads in flight, in call order. Each upload completion takes the
        /// oldest entry, so matching relies on completions arriving in start order.
        /// </summary>
        static readonly Queue<Hand> s_Uploading = new Queue<Hand>();
        /// <summary>
        /// Maps a file id to its send details, from upload completion until the text result
        /// arrives.
        /// </summary>
        static readonly Dictionary<string, Hand> s_Translating = new Dictionary<string, Hand>();
        /// <summary>
        /// s_Recording means a recording is in progress. s_Recorded means a finished recording is
        /// waiting to be sent and is consumed by StartHand. s_Playing means playback started and no
        /// completion has been seen yet.
        /// </summary>
        static bool s_Recording;
        static bool s_Recorded;
        static bool s_Playing;

        public static void SetGVoiceErrorHandler(Action<string> handler)
        {
            s_ErrorHandler = handler;
        }

        public static void SetGVoiceTranslatorCompleteHandler(TranslatorCompleteHandler handler)
        {
            s_TranslatorCompleteHandler = handler;
        }

        public static bool IsPlaying
        {
            get { return s_Playing; }
        }

        static string RecordPath
        {
            // Every recording and upload uses this one path, so an upload sends whatever was last
            // recorded there.
            get { return Path.Combine(Application.persistentDataPath, "gvoice_record.dat"); }
        }

        // The engine, set up once there is a player (its id is the open id), in translation mode.
        static IGCloudVoice Engine
        {
            get
            {
                // The host object is created even when engine setup fails, so Update and OnDestroy
                // always have a component to run on.
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("GVoice");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<GVoiceCompoment>();
                }
                if (s_Engine != null)
                {
                    return s_Engine;
                }
                IGCloudVoice engine = GCloudVoice.GetEngine();
                string openId = GameState.PlayerAvatarControl.HasPlayer ? GameState.PlayerAvatarControl.PlayerAvatar.attribute.id.ToString() : string.Empty;
                // On failure, the engine is returned without being cached and without handlers,
                // and the next Engine access tries the setup again.
                if (engine.SetAppInfo(AppId, AppKey, openId) != (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC)
                {
                    ReportError("语音服务不可用");
                    return engine;
                }
                s_Engine = engine;
                // OnDestroy removes these same four handlers.
                s_Engine.OnUploadReccordFileComplete += OnUploadComplete;
                s_Engine.OnSpeechToText += OnSpeechToText;
                s_Engine.OnDownloadRecordFileComplete += OnDownloadComplete;
                s_Engine.OnPlayRecordFilComplete += OnPlayComplete;
                s_Engine.Init();
                s_Engine.SetMode(IGCloudVoice.GCloudVoiceMode.Translation);
                s_Engine.ApplyMessageKey(TimeoutMs);
                // The first poll happens here. After that, Update polls once per frame.
                s_Engine.Poll();
                return s_Engine;
            }
        }

        void Update()
        {
            if (s_Engine != null)
            {
                s_Engine.Poll();
            }
        }

        void OnDestroy()
        {
            // Only the component that owns the statics resets them. Destroying any other copy
            // changes nothing.
            if (s_Instance != this)
            {
                return;
            }
            if (s_Engine != null)
            {
                s_Engine.OnUploadReccordFileComplete -= OnUploadComplete;
                s_Engine.OnSpeechToText -= OnSpeechToText;
                s_Engine.OnDownloadRecordFileComplete -= OnDownloadComplete;
                s_Engine.OnPlayRecordFilComplete -= OnPlayComplete;
                // With s_Engine cleared, the next Engine access creates a new host and sets up the
                // engine again.
                s_Engine = null;
            }
            s_Uploading.Clear();
            s_Translating.Clear();
            s_Recording = false;
            s_Recorded = false;
            s_Playing = false;
            s_Instance = null;
        }

        public static bool StartRecord(out string error)
        {
            int code = Engine.StartRecording(RecordPath);
            // A failed start leaves s_Recording false, so StopRecord will refuse.
            s_Recording = code == (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
            error = s_Recording ? string.Empty : string.Format("录音失败({0})", (GCloudVoiceErr)code);
            return s_Recording;
        }

        public static bool StopRecord(out string error)
        {
            if (!s_Recording)
            {
                error = "没有正在进行的录音";
                return false;
            }
            // The flag is cleared before stopping, so even a failed stop ends the recording state.
            s_Recording = false;
            int code = Engine.StopRecording();
            s_Recorded = code == (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
            error = s_Recorded ? string.Empty : string.Format("录音失败({0})", (GCloudVoiceErr)code);
            return s_Recorded;
        }

        // Uploads the last recording; once the service knows it, asks for its text.
        public static void StartHand(int len, bool isPublic, int channel, ChatActorInfo info)
        {
            if (!s_Recorded)
            {
                ReportError("没有可发送的语音");
                return;
            }
            // The recording is consumed even if the upload call fails. A second StartHand without
            // a new recording then reports the error.
            s_Recorded = false;
            int code = Engine.UploadRecordedFile(RecordPath, TimeoutMs);
            if (code != (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC)
            {
                ReportError(string.Format("语音上传失败({0})", (GCloudVoiceErr)code));
                return;
            }
            // An entry is queued only after the upload call succeeds, so each queued entry has an
            // upload in flight.
            s_Uploading.Enqueue(new Hand { Len = len, IsPublic = isPublic, Channel = channel, Info = info });
        }

        public static void StartPlay(string filePath)
        {
            int code = Engine.PlayRecordedFile(filePath);
            s_Playing = code == (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC;
            if (!s_Playing)
            {
                ReportError(string.Format("语音播放失败({0})", (GCloudVoiceErr)code));
            }
        }

        public static void StopPlay()
        {
            // This does not go through Engine, so it never creates the host or sets up the engine.
            if (s_Engine != null)
            {
                s_Engine.StopPlayFile();
            }
            s_Playing = false;
        }

        // Downloads the voice file and plays it once it is here.
        public static void StartDownload(string fileId, string filePath)
        {
            int code = Engine.DownloadRecordedFile(fileId, filePath, TimeoutMs);
            if (code != (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC)
            {
                ReportError(string.Format("语音下载失败({0})", (GCloudVoiceErr)code));
            }
        }

        static void OnUploadComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
        {
            // The oldest entry is taken even on failure, which keeps the queue in step with
            // completions. For example, with uploads A then B, the first completion consumes A
            // whatever its code.
            Hand hand = s_Uploading.Count > 0 ? s_Uploading.Dequeue() : null;
            if (code != IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE || hand == null)
            {
                ReportError("语音上传失败");
                return;
            }
            s_Translating[fileid] = hand;
            int err = s_Engine.SpeechToText(fileid, TimeoutMs, LanguageChinese);
            if (err != (int)GCloudVoiceErr.GCLOUD_VOICE_SUCC)
            {
                // If the request call itself fails, no text event will come for this id, so the
                // entry is removed.
                s_Translating.Remove(fileid);
                ReportError(string.Format("语音识别失败({0})", (GCloudVoiceErr)err));
            }
        }

        static void OnSpeechToText(IGCloudVoice.GCloudVoiceCompleteCode code, string fileID, string result)
        {
            Hand hand;
            // Results for ids not in the map, such as ones already handled or cleared by
            // OnDestroy, are ignored.
            if (!s_Translating.TryGetValue(fileID, out hand))
            {
                return;
            }
            s_Translating.Remove(fileID);
            if (code != IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_STT_SUCC)
            {
                ReportError("语音识别失败");
                return;
            }
            // With no handler set, a successful result is discarded.
            if (s_TranslatorCompleteHandler != null)
            {
                s_TranslatorCompleteHandler(fileID, result, hand.Len, hand.IsPublic, hand.Channel, hand.Info);
            }
        }

        static void OnDownloadComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid)
        {
            if (code != IGCloudVoice.GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE)
            {
                ReportError("语音下载失败");
                return;
            }
            // A finished download goes straight to playback, so StartDownload also starts playing
            // the clip.
            StartPlay(filepath);
        }

        static void OnPlayComplete(IGCloudVoice.GCloudVoiceCompleteCode code, string filepath)
        {
            // Any completion code ends the playing state.
            s_Playing = false;
        }

        static void ReportError(string message)
        {
            if (s_ErrorHandler != null)
            {
                s_ErrorHandler(message);
            }
            else
            {
                Debug.LogWarning(message);
            }
        }
    }
}
