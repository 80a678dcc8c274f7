/*
 * Queues recorded voice clips, turns each into text with a platform-specific recognizer, then
 * uploads the clip and sends a chat message carrying the upload id, the clip length and the text.
 * UnderStand appends a request to PerHand. The HandAsync coroutine moves one request at a time
 * into the shared _currModel while _canHandNext is true, then calls the handler that Init picked.
 * On Android the native recognizer callbacks only set static flags (_handing, _handComplete, _res,
 * timeout), and Update polls them each frame to run the callback, which starts UploadVoice, or to
 * give up on a timeout. UploadVoice finishing or failing, and Update timing out, are where
 * _canHandNext is set back to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Frame.Helpers;
using Framework;
using UnityEngine;

/// <summary>
/// One queued recognition request: the raw clip plus the routing that UploadVoice needs to send the
/// final chat message.
/// </summary>
public class XunFeiPerHandModel
{
    public byte[] Buff { get; set; }

    /// <summary>
    /// Copied unchanged into the len attribute of the sent message.
    /// </summary>
    public int VoiceLength { get; set; }

    /// <summary>
    /// Chooses between the public send, which uses Channel, and the private send, which uses
    /// ChatActorInfo.
    /// </summary>
    public bool IsPublic { get; set; }

    public ChatActorInfo ChatActorInfo { get; set; }

    public int Channel { get; set; }
}

public class XunFeiCompoment : MonoBehaviour
{
    private static string androidappid = "YOUR_IFLYTEK_APPID";
    /// <summary>
    /// Created only by InitAndroid; OnDestroy disposes it when it is set.
    /// </summary>
    private XF _xfAndroid;
    /// <summary>
    /// Set by Init; receives the recognized text and, through Start, launches UploadVoice.
    /// </summary>
    private Action<string> _cb;
    /// <summary>
    /// Platform handler that HandAsync calls with each dequeued clip's bytes.
    /// </summary>
    private Action<byte[]> _hander;

    public static XunFeiCompoment Instance;
    /// <summary>
    /// The request in flight; shared by HandAsync, UploadVoice, Update's timeout and the Android
    /// result callback, which ignores results while it is null.
    /// </summary>
    private static XunFeiPerHandModel _currModel;
    private static string _id;

    private static string voiceUploadUrl = "http://media-host.example";
    public static string voiceDownloadUrl = "http://media-host.example/upload";

    /// <summary>
    /// Set when recognized text is waiting in _res; Update consumes it on the next frame and
    /// invokes _cb.
    /// </summary>
    private static bool _handComplete;

    /// <summary>
    /// True between the recognizer reporting end of speech or an error and Update either delivering
    /// the result or timing out.
    /// </summary>
    private static bool _handing;
    /// <summary>
    /// Seconds left before Update abandons the current request; reset to 3 on each end of speech.
    /// </summary>
    private static float timeout = 3f;

    private static string _res;

    public List<XunFeiPerHandModel> PerHand = new List<XunFeiPerHandModel>();

    /// <summary>
    /// Gate allowing one request at a time: HandAsync clears it when dispatching, and only
    /// UploadVoice or the timeout set it again.
    /// </summary>
    private static bool _canHandNext = true;

    private void Start()
    {
        Instance = this;
        // Init must run before HandAsync starts so that _hander is assigned before the first
        // dispatch.
        Init(x =>
                 {
                     SetErr("start ---------------");
                     StartCoroutine(UploadVoice(x));
                 });
        StartCoroutine(HandAsync());
    }

    /// <summary>
    /// Runs once per recognized clip, with x as the recognized text, and releases the gate on every
    /// exit path so the queue keeps moving.
    /// </summary>
    IEnumerator UploadVoice(string x)
    {
        byte[] tbuff;
        try
        {
            tbuff = _currModel.Buff;
            // The clip goes through the pitch/tempo transform unless the current setting has Index
            // 1; a failure here drops the request and frees the queue.
            if (ChatInterface.CurrentPonticello.Index != 1)
            {
                tbuff = PonticelloHelper.Ponticello(_currModel.Buff, ChatInterface.CurrentPonticello.Tmpo, ChatInterface.CurrentPonticello.Pitch);
            }
        }
        catch (Exception ex)
        {
            SetErr(ex.ToString());
            _currModel = null;
            _canHandNext = true;
            yield break;
        }

        SetErr("start upload");
        WWWForm wf = new WWWForm();
        wf.AddBinaryData("voice", tbuff);
        wf.AddField("actorId", GameState.PlayerAvatarControl.PlayerAvatar.attribute.id.ToString());
        WWW www = new WWW(voiceUploadUrl, wf);
        yield return www;
        // The response body is taken as the stored clip's id; an empty body means the upload was
        // rejected, so a toast is shown and no message is sent.
        string id = www.text;
        if (String.IsNullOrEmpty(id))
        {
            VELNOZO.VELNOZOManager.Instance.ShowToast("语音上传被服务器拒绝", 3f);
        }
        else
        {
            // For example, with len 5, id abc and text hi, the message is <v_o_i_c_e len=5 id=abc
            // />hi.
            string msg = string.Format("<v_o_i_c_e len={0} id={1} />{2}", _currModel.VoiceLength, id, x);
            SetErr("end upload");
            if (_currModel.IsPublic)
            {
                ChatInterface.Req_SendPublicMsg(_currModel.Channel, msg, false, 1);
            }
            else
            {
                ChatInterface.Req_SendPrivateMsg(msg, _currModel.ChatActorInfo, 1);
            }
        }
        _canHandNext = true;
        _currModel = null;
        yield return null;
    }

    /// <summary>
    /// Binds the callback and picks the handler and native setup by runtime platform; Windows
    /// editor and player share the PC path.
    /// </summary>
    public void Init(Action<string> callback)
    {
        _cb = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            _hander = UnderstandForPC;
            InitPc();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            _hander = UnderstandForAndroid;
            InitAndroid();
        }
        else
        {
            _hander = UnderstandForOthers;
            InitOther();
        }
    }

    /// <summary>
    /// Never ends; it polls once a second while the queue is empty or a request is still in flight.
    /// </summary>
    public IEnumerator HandAsync()
    {
        while (true)
        {
            if (PerHand.Count == 0)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            if (_canHandNext)
            {
                _canHandNext = false;
                // The queue is first in, first out: the oldest item is taken and removed by
                // reference.
                _currModel = PerHand[0];
                PerHand.Remove(_currModel);
                _handComplete = false;
                _hander(_currModel.Buff);
                // Loops without yielding right after a dispatch; the next pass then waits a
                // second, because the gate is now closed or the queue is empty.
                continue;
            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Queues a clip for recognition; if building the item throws, the error is logged and the clip
    /// is dropped.
    /// </summary>
    public void UnderStand(byte[] buff, int channel, bool isPublic, ChatActorInfo chatActorInfo, int len)
    {
        try
        {
            XunFeiPerHandModel xunFeiPerHandModel = new XunFeiPerHandModel { Buff = buff, Channel = channel, IsPublic = isPublic, VoiceLength = len };
            if (chatActorInfo != null)
            {
                // The listed fields are copied into a new object, so the queued item keeps the
                // values they had at the time of the call even if the caller later changes its own
                // object.
                ChatActorInfo cai = new ChatActorInfo
                 {
                     actorID = chatActorInfo.actorID,
                     actorlevel = chatActorInfo.actorlevel,
                     actorName = chatActorInfo.actorName,
                     icon = chatActorInfo.icon,
                     Job = chatActorInfo.Job,
                     online = chatActorInfo.online,
                     serverID = chatActorInfo.serverID,
                     vipinfo = chatActorInfo.vipinfo
                 };
                xunFeiPerHandModel.ChatActorInfo = cai;
            }
            PerHand.Add(xunFeiPerHandModel);
        }
        catch (Exception ex)
        {
            SetErr(ex.ToString());
        }

    }

    private static bool update;
    private static string txt;
    /// <summary>
    /// Each frame: shows any pending log text as a toast when the showXunFeiLog setting is on,
    /// delivers a finished result, and counts down the recognition timeout.
    /// </summary>
    private void Update()
    {
        if (update)
        {
            update = false;
            bool showLog = AppDataModel.AppConfig_GetBool("showXunFeiLog", false);
            if (showLog)
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast(txt, 3f);
            }
        }

        if (_handComplete)
        {
            _handComplete = false;
            _cb(_res);
            // _handing is cleared right after delivery, so the timeout branch below skips this
            // frame.
            _handing = false;
        }
        if (_handing)
        {
            timeout -= Time.deltaTime;
            // After end of speech the countdown starts at 3 seconds. The error path sets it to 0,
            // so the next frame's decrement makes it negative and the request is abandoned at
            // once.
            if (timeout < 0)
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast("语音识别超时", 3f);
                _canHandNext = true;
                _currModel = null;
                _handComplete = false;
                _handing = false;
                SetErr("timeout");
            }
        }
    }

    /// <summary>
    /// Only records text and raises a flag, so callers outside the frame loop can log; Update shows
    /// it later, and a newer message replaces an unshown one.
    /// </summary>
    private static void SetErr(string t)
    {
        update = true;
        txt = t;
    }

    void OnDestroy()
    {
        if (_xfAndroid != null)
        {
            _xfAndroid.Dispose();
            _xfAndroid = null;
        }
    }

    #region pc
    /// <summary>
    /// Finishes at once with a fixed message; Update then passes it to _cb, which still uploads the
    /// clip.
    /// </summary>
    private void UnderstandForPC(byte[] buff)
    {
        _handComplete = true;
        _res = "没有接入windows平台";
    }

    private void InitPc()
    {
    }

    #endregion;

    private void InitOther()
    {
    }

    /// <summary>
    /// Calls _cb directly with a fixed message instead of going through Update's flags.
    /// </summary>
    private void UnderstandForOthers(byte[] buff)
    {
        _cb("没有接入其他平台");
    }

    #region android

    /// <summary>
    /// Wraps the native helper object, which is built from the app id and the current activity. It
    /// keeps each registered listener so that Dispose can release them. Dispose expects all four
    /// listeners to have been set, as InitAndroid does.
    /// </summary>
    public class XF : IDisposable
    {
        private AndroidJavaObject _jo;
        private AndroidJavaClass _unityPlayer;
        private AndroidJavaObject _active;
        private XFInitListener _l1;
        private XFSynthesizerListener _i2;
        private XFCommonRecognizerListener _i3;
        private XFCommonRecognizerListener _i4;
        public XF(string appid)
        {
            _unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _active = _unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            _jo = new AndroidJavaObject("j1.JF4", new object[] { appid, _active });
        }

        public void SetInit(XFInitListener listener)
        {
            _l1 = listener;
            _jo.Call("setInitListener", listener);
        }

        public void SetSynthesizerListener(XFSynthesizerListener listener)
        {
            _i2 = listener;
            _jo.Call("setTtsListener", listener);
        }

        public void SetXFRecRecognizerListener(XFCommonRecognizerListener listener)
        {
            _i3 = listener;
            _jo.Call("setRecRecognizerListener", listener); 
        }

        public void SetXFFileRecognizerListener(XFCommonRecognizerListener listener)
        {
            _i4 = listener;
            _jo.Call("setFileRecognizerListener", listener);
        }
        public int Talk(string str)
        {
            return _jo.Call<int>("startSpeak", str);
        }

        public void InitVoice()
        {
            _jo.Call("initVoice");
        }

        public void Listen()
        {
            _jo.Call("startListen");
        }
        /// <summary>
        /// Hands raw clip bytes to the native helper for recognition from data rather than from the
        /// microphone; results come back through the file recognizer listener.
        /// </summary>
        public void startTran(byte[] buff)
        {
            _jo.Call("startTran", buff);
        }

        public void Dispose()
        {
            _jo.Dispose();
            _unityPlayer.Dispose();
            // 释放 current activity
            _active.Dispose();

            _l1.Dispose();
            _i2.Dispose();
            _i3.Dispose();
            _i4.Dispose();
        }
    }

    /// <summary>
    /// Bridges the native init callback to a C# delegate; a null delegate makes the callback a
    /// no-op.
    /// </summary>
    public class XFInitListener : AndroidJavaProxy, IDisposable
    {
        private Action<int> _onInit;
        public XFInitListener(Action<int> onInit) : base("com.iflytek.cloud.InitListener")
        {
            _onInit = onInit;
        }
        public void Dispose()
        {
        }

        public void onInit(int code)
        {
            if (_onInit != null)
            {
                _onInit(code);
            }
        }
    }

    /// <summary>
    /// Bridges the synthesizer callbacks; each one forwards to its delegate only when that delegate
    /// is non-null.
    /// </summary>
    public class XFSynthesizerListener : AndroidJavaProxy, IDisposable
    {
        private Action _onSpeakBegin;
        private Action _onSpeakPaused;
        private Action _onSpeakResumed;
        private Action<int, int, int, AndroidJavaObject> _onBufferProgress;
        private Action<int, int, int> _onSpeakProgress;
        private Action<AndroidJavaObject> _onCompleted;
        public XFSynthesizerListener(Action onSpeakBegin, Action onSpeakPaused, Action onSpeakResumed, Action<int, int, int, AndroidJavaObject> onBufferProgress, Action<int, int, int> onSpeakProgress, Action<AndroidJavaObject> onCompleted) : base("com.iflytek.cloud.SynthesizerListener")
        {
            _onSpeakBegin = onSpeakBegin;
            _onSpeakPaused = onSpeakPaused;
            _onSpeakResumed = onSpeakResumed;
            _onBufferProgress = onBufferProgress;
            _onSpeakProgress = onSpeakProgress;
            _onCompleted = onCompleted;
        }

        public void onSpeakBegin()
        {
            if (_onSpeakBegin != null)
            {
                _onSpeakBegin();
            }
        }

        public void onSpeakPaused()
        {
            if (_onSpeakPaused != null)
            {
                _onSpeakPaused();
            }
        }

        public void onSpeakResumed()
        {
            if (_onSpeakResumed != null)
            {
                _onSpeakResumed();
            }
        }

        public void onBufferProgress(int percent, int beginPos, int endPos, AndroidJavaObject info)
        {
            if (_onBufferProgress != null)
            {
                _onBufferProgress(percent, beginPos, endPos, info);
            }
        }

        public void onSpeakProgress(int percent, int beginPos, int endPos)
        {
            if (_onSpeakProgress != null)
            {
                _onSpeakProgress(percent, beginPos, endPos);
            }
        }

        public void onCompleted(AndroidJavaObject error)
        {
            if (_onCompleted != null)
            {
                _onCompleted(error);
            }
        }

        public void onEvent(int eventType, int arg1, int arg2, AndroidJavaObject BundleObj)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Bridges recognizer callbacks, collecting partial results until the final one arrives.
    /// </summary>
    public class XFCommonRecognizerListener : AndroidJavaProxy, IDisposable
    {
        private AndroidJavaClass _json;
        private Action<int, byte[]> _onVolumeChanged;
        private Action _onBeginOfSpeech;
        private Action _onEndOfSpeech;
        private Action<String> _onResult;
        private Action<AndroidJavaObject> _onError;
        /// <summary>
        /// Holds the text parsed so far for one recognition; it is cleared whenever the final
        /// result is emitted.
        /// </summary>
        private StringBuilder _sb = new StringBuilder();
        public XFCommonRecognizerListener(Action<int, byte[]> onVolumeChanged, Action onBeginOfSpeech, Action onEndOfSpeech, Action<String> onResult, Action<AndroidJavaObject> onError) : base("com.iflytek.cloud.RecognizerListener")
        {
            _json = new AndroidJavaClass("j1.JsonParser");
            _onVolumeChanged = onVolumeChanged;
            _onBeginOfSpeech = onBeginOfSpeech;
            _onEndOfSpeech = onEndOfSpeech;
            _onResult = onResult;
            _onError = onError;
        }
        public void onVolumeChanged(int paramInt, byte[] paramArrayOfByte)
        {
            if (_onVolumeChanged != null)
            {
                _onVolumeChanged(paramInt, paramArrayOfByte);
            }
        }

        public void onBeginOfSpeech()
        {
            SetErr("onBeginOfSpeech");
            if (_onBeginOfSpeech != null)
            {
                _onBeginOfSpeech();
            }
        }

        public void onEndOfSpeech()
        {
            SetErr("onEndOfSpeech");
            if (_onEndOfSpeech != null)
            {
                _onEndOfSpeech();
                
            }
        }

        /// <summary>
        /// Each partial result is parsed by the native JsonParser and appended. When paramBoolean
        /// marks the last result, the accumulated text is emitted and the buffer is cleared. For
        /// example, parsed parts ab then cd, with the flag on the second, give abcd. A null result
        /// that arrives with the flag set still emits what has been collected.
        /// </summary>
        public void onResult(AndroidJavaObject paramRecognizerResult, bool paramBoolean)
        {
            if (paramRecognizerResult != null)
            {
                SetErr("onResult");
                try
                {
                    AndroidJavaObject a1 = paramRecognizerResult.Call<AndroidJavaObject>("getResultString");
                    // The Java string is turned into bytes with its getBytes and decoded with
                    // Encoding.Default before parsing.
                    byte[] buff = a1.Call<byte[]>("getBytes");
                    string t1 = Encoding.Default.GetString(buff);
                    string t3 = _json.CallStatic<String>("parseIatResult", t1);
                    _sb.Append(t3);
                }
                catch
                {

                    throw;
                }

            }
            if (paramBoolean)
            {
                String o = _sb.ToString();
                SetErr(o);
                _sb.Remove(0, _sb.Length);
                if (_onResult != null)
                {
                    _onResult(o);
                }
            }
        }

        public void onError(AndroidJavaObject paramSpeechError)
        {
            if (_onError != null)
            {
                _onError(paramSpeechError);
            }
        }

        public void onEvent(int paramInt1, int paramInt2, int paramInt3, AndroidJavaObject paramBundle)
        {
        }

        public void Dispose()
        {
            _json.Dispose();
        }
    }

    /// <summary>
    /// Needs InitAndroid to have created _xfAndroid first, which Init guarantees on Android.
    /// </summary>
    private void UnderstandForAndroid(byte[] buff)
    {
        _xfAndroid.startTran(buff);
    }

    private void InitAndroid()
    {
        _xfAndroid = new XF(androidappid);
        // The init listener only shows the returned code as a toast.
        _xfAndroid.SetInit(new XFInitListener(
            code =>
                {
                    VELNOZO.VELNOZOManager.Instance.ShowToast(code.ToString(), 3f);
                }
            ));
        // The synthesizer and live-recognizer listeners carry no delegates; they are still
        // registered, and XF.Dispose expects every listener to be set.
        _xfAndroid.SetSynthesizerListener(new XFSynthesizerListener(null, null, null, null, null, null));
        _xfAndroid.SetXFRecRecognizerListener(new XFCommonRecognizerListener(null, null, null, null, null));
        _xfAndroid.SetXFFileRecognizerListener(new XFCommonRecognizerListener(
            null,
            () =>
                {
                },
            () =>
                {
                    SetErr("onEndOfSpeech");
                    _handing = true;
                    timeout = 3;
                },
                (result) =>
                {
                    // A result is accepted only inside that window and while a request is in
                    // flight, so late results after a timeout are dropped.
                    if (!_handing || _currModel == null)
                    {
                        return;
                    }
                    _res = result;
                    _handComplete = true;
                },
                (error) =>
                {
                    SetErr("onError");
                    // Sets a zero timeout with _handing true, so the next Update treats the error
                    // as a timeout and frees the queue.
                    timeout = 0;
                    _handing = true;
                }
                ));
        // Called after every listener is registered.
        _xfAndroid.InitVoice();
    }
    #endregion
}
