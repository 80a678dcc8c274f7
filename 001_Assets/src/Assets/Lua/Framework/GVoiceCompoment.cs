using System;
using UnityEngine;

namespace Framework
{
    public static class GVoiceCompoment
    {
        public delegate void TranslatorCompleteHandler(string fileId, string result, int len, bool isPublic, int channel, ChatActorInfo info);

        static Action<string> s_ErrorHandler;
        static TranslatorCompleteHandler s_TranslatorCompleteHandler;
        static float s_PlayEndTime = -1f;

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
            get { return s_PlayEndTime >= 0f && Time.realtimeSinceStartup < s_PlayEndTime; }
        }

        public static bool StartRecord(out string error)
        {
            error = "没有可用的麦克风";
            return false;
        }

        public static bool StopRecord(out string error)
        {
            error = "没有正在进行的录音";
            return false;
        }

        public static void StartHand(int len, bool isPublic, int channel, ChatActorInfo info)
        {
            ReportError("没有可发送的语音");
        }

        public static void StartPlay(string filePath)
        {
            AudioClip clip = WavUtility.ToAudioClip(filePath);
            if (clip == null)
            {
                ReportError("语音播放失败");
                return;
            }
            s_PlayEndTime = Time.realtimeSinceStartup + clip.length;
        }

        public static void StopPlay()
        {
            s_PlayEndTime = -1f;
        }

        public static void StartDownload(string fileId, string filePath)
        {
            ReportError("语音下载失败");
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
