/*
 * A chat hub component that takes public, system and private chat packets from the network, turns
 * them into pooled message objects and fans them out to per-channel display buffers, registered
 * ChatHandlerBase objects and a bound Lua table. Awake sets the static Instance that every static
 * entry point goes through. InitialzeChannels must run before messages arrive, because the receive
 * paths enqueue into the aggregate buffer keyed 100. Outgoing messages pass length, level and
 * cooldown checks in _ChannelCheck; a sent private message waits in chat1/chat2 until a (9, 7)
 * packet adds it to history. Private history and a contact list are saved per player in local
 * files, alongside voice recording, voice auto-play and emote decoding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityCommon;
using Common;
using System;
using NetWorkUnit;
using System.Text.RegularExpressions;
using System.Text;
using Protocols;
using Lua;
using LuaInterface;
using AdvancedInspector;
using Helpers;
using GameCore;

namespace Framework
{
    /// <summary>
    /// Scene component holding all chat state; static members reach it through Instance, so a
    /// static call made before Awake, or after the object is gone, finds Instance null.
    /// </summary>
    public class ChatInterface : MonoBehaviour, IGameStateListener
    {
        #region static

        /// <summary>
        /// Maps a notice type id to its display position bits and title; InitSysShowPos fills it,
        /// and HandleSystemMessage drops any message whose type has no entry here.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, NoticeType> NoticeTypeDic = new System.Collections.Generic.Dictionary<int, NoticeType>();
        #endregion

        #region 声音聊天功能

        /// <summary>
        /// Recording budget in seconds. RecordSec counts down from this value in Update while
        /// Recording is set, and EndRecord reports the elapsed time as MaxRecordSec minus what is
        /// left.
        /// </summary>
        [NoToLuaAttribute]
        static float MaxRecordSec = 20f;

        /// <summary>
        /// Set by a successful StartRecord and cleared by EndRecord and LeaveGameState; Update
        /// decrements RecordSec only while this is true.
        /// </summary>
        public static bool Recording = false;

        [NoToLuaAttribute]
        public static float RecordSec = MaxRecordSec;

        /// <summary>
        /// <频道，是否播放>
        /// </summary>
        [NoToLuaAttribute]
        public static Dictionary<int, bool> AutoPlaySetting = new Dictionary<int, bool>();
        /// <summary>
        /// 各个频道的缓存池
        /// <频道.缓存的路径>
        /// </summary>
        public static Dictionary<int, List<string>> VoiceAutoPlayPool = new Dictionary<int, List<string>>();

        public static int VoiceAutoPlayPoolSize = 10;

        /// <summary>
        /// <频道， 是否显示>
        /// </summary>
        public static Dictionary<int, ButtomChatPannelSetting> ButtomChanelSetDic = new Dictionary<int, ButtomChatPannelSetting>();
        /// <summary>
        /// Read by AddNewReceiver and RefreshTongZhi: while true, the new-message notice is shown
        /// even for the actor currently being chatted with.
        /// </summary>
        public static bool chatwinIsHide = false;
        #endregion

        #region localvariables
        private OnHRefClickDelegate mOnHRefClickHandler = null;

        /// <summary>
        /// Created by _BindLua with one slot per eChatLuaTableEvents value; null before binding and
        /// after _UnBindLua.
        /// </summary>
        private Lua.LuaMethodTable mLuaMethodTable = null;
        #endregion

        #region Ponticello

        /// <summary>
        /// Holds the index, pitch and tempo last passed to SetPonticello.
        /// </summary>
        public static Ponticello CurrentPonticello = new Ponticello();
        #endregion

        #region 发音人相关
        /// <summary>
        /// Copies the three values into the shared CurrentPonticello; note the argument order is
        /// tempo before pitch.
        /// </summary>
        public static void SetPonticello(int index, float tmpo, float ptich)
        {
            CurrentPonticello.Index = index;
            CurrentPonticello.Pitch = ptich;
            CurrentPonticello.Tmpo = tmpo;
        }
        #endregion

        /// <summary>
        /// _BindLua binds each member's integer value to the Lua function of the same name, so
        /// renaming or reordering members changes which Lua function each event calls; MAX must
        /// stay last because the bind loop stops at it.
        /// </summary>
        private enum eChatLuaTableEvents
        {
            /// <summary>
            /// 超链接点击
            /// </summary>
            OnHRefClick,
            /// <summary>
            /// 弹出界面interface通知
            /// </summary>
            OnShowDialog,
            /// <summary>
            /// 点击某一个actor的简写
            /// </summary>
            OnActorClick,
            /// <summary>
            /// 聊天消息发送
            /// </summary>
            OnPublicSend,
            /// <summary>
            /// 私聊发送
            /// </summary>
            OnPrivateSend,
            /// <summary>
            /// 私聊信息接受
            /// </summary>
            OnPirvateReceive,
            /// <summary>
            /// 公共聊天信息接受
            /// </summary>
            OnPublicReceive,
            ShowXiaoXiTongZhi2,
            HideXiapXiTongZhi2,
            OpenChatWin,
            MAX
        }

        /// <summary>
        /// Assigned in Awake; the static send, receive and registration methods dereference it.
        /// </summary>
        public static ChatInterface Instance = null;

        #region 增加的事件

        /// <summary>
        /// Signature for href click handlers: which link was clicked and its argument text.
        /// </summary>
        public delegate void OnHRefClickDelegate(string which, string args);

        [NoToLuaAttribute]
        public delegate void OnRecvPublicChatStruct(ChatStruct msg);
        [NoToLuaAttribute]
        public delegate void OnRecvSystemMessage(SystemMessage msg);

        #endregion

        #region 字段

        /// <summary>
        /// Message type bytes; ttInvalidTmType and ttHorse both use 0, so they cannot be told apart
        /// by value.
        /// </summary>
        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttInvalidTmType = (byte)0;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttHorse = (byte)0;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttFixedMessage = (byte)1;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttTipMessage = (byte)2;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttSealMidMessage = (byte)3;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttDialog = (byte)4;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttChat = (byte)5;

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttExpMessage = (byte)6;

        #region 增加的默认频道类型

        [NoToLuaAttribute]
        [HideInInspector]
        public const System.Byte ttSealMessage = (byte)7;
        #endregion

        /// <summary>
        /// Each event starts with an empty delegate, so it is never null and can be raised without
        /// a null check.
        /// </summary>
        [NoToLuaAttribute]
        [HideInInspector]
        public event OnRecvSystemMessage OnRecvSystemMessageHandler = delegate(SystemMessage a) { };

        [NoToLuaAttribute]
        [HideInInspector]
        public event OnRecvPublicChatStruct OnRecvPublicChatStructHandler = delegate(ChatStruct a) { };

        [NoToLuaAttribute]
        [HideInInspector]
        public event OnRecvPublicChatStruct OnRecvPrivateChatStructHandler = delegate(ChatStruct a) { };

        /// <summary>
        /// Recycled ChatStruct objects: Recycle enqueues them, and Recv_PublicChatMsg and
        /// CreatePrivateChatStruct dequeue and Reset them before use; LeaveGameState empties the
        /// pool.
        /// </summary>
        [NoToLuaAttribute]
        [HideInInspector]
        public Queue<ChatStruct> mChatStructPool = new Queue<ChatStruct>();

        /// <summary>
        /// Recycled SystemMessage objects, reused by HandleSystemMessage before it allocates a new
        /// one.
        /// </summary>
        [NoToLuaAttribute]
        [HideInInspector]
        public Queue<SystemMessage> mSystemMessagePool = new Queue<SystemMessage>();

        /// <summary>
        /// Channel id to the Time.time of the last accepted send; _ChannelCheck measures the
        /// cooldown from this value.
        /// </summary>
        [NoToLuaAttribute]
        [Inspect]
        public Dictionary<int, float> mChannelCD = new Dictionary<int, float>();

        [NoToLuaAttribute]
        public int MaxBuf = 20;

        /// <summary>
        /// Cap on each per-actor private history list in AddPrivateChatBuffer; InitialzeChannels
        /// overwrites it with channel 4's configured maxBuf.
        /// </summary>
        [NoToLuaAttribute]
        public int MaxPrivateChatBuf = 50;

        /// <summary>
        /// Visible channel id to its message buffer, plus the aggregate buffer under key 100 that
        /// InitialzeChannels adds last.
        /// </summary>
        [Inspect]
        protected Dictionary<int, VisiableChatChannel> mChatMessageBuffer = new Dictionary<int, VisiableChatChannel>();

        /// <summary>
        /// Reverse index from an incoming channel id to every visible buffer whose AcceptChannels
        /// lists it, so one message can land in several tabs.
        /// </summary>
        [Inspect]
        protected Dictionary<int, List<VisiableChatChannel>> mVisibleChannelLookup = new Dictionary<int, List<VisiableChatChannel>>();

        /// <summary>
        /// Each handler here is given every system message that passes the level and notice-type
        /// filters in HandleSystemMessage.
        /// </summary>
        [NoToLuaAttribute]

        public List<ChatHandlerBase> SystemMessageHandlers = new List<ChatHandlerBase>();

        /// <summary>
        /// A handler here gets a chat message only when the buffer for its CurrentChannel accepts
        /// the message's channel, so CurrentChannel must be a key of mChatMessageBuffer.
        /// </summary>
        [NoToLuaAttribute]

        public List<ChatHandlerBase> ChatMessageHandlers = new List<ChatHandlerBase>();

        /// <summary>
        /// Peer actor id to that conversation's messages, oldest first, capped at
        /// MaxPrivateChatBuf; WriteLocalChat saves a list and ClearMChatPrivateMessageLookup
        /// empties the map.
        /// </summary>
        [NoToLuaAttribute]
        protected Dictionary<UInt32, RefList<ChatMessageBase>> mChatPrivateMessageLookup = new Dictionary<uint, RefList<ChatMessageBase>>();

        /// <summary>
        /// Contacts keyed by actor id, loaded from and saved to the per-player LianXiRen file;
        /// CleanOldestLianXiRen keeps the count at 50.
        /// </summary>
        public Dictionary<UInt32, LianXiRenItem> mLianXiRenList = new Dictionary<uint, LianXiRenItem>();


        [NoToLuaAttribute]
        protected Queue<ChatActorInfo> mChatActorInfoPool = new Queue<ChatActorInfo>();

        /// <summary>
        /// Recent private chat partners, oldest first; CheckRecentPrivateChatListSize evicts from
        /// index 0.
        /// </summary>
        [NoToLuaAttribute]
        public RefList<ChatActorInfo> RecentChatActorInfoList = new RefList<ChatActorInfo>();

        /// <summary>
        /// Set by LoadLocalPricateChatMsg and used to name the save folders; while it is 0,
        /// WriteLocalChat writes nothing.
        /// </summary>
        public int m_MainPlayerID = 0;

        [NoToLuaAttribute]
        public VoiceManager VoiceManager;

        /// <summary>
        /// Folder for downloaded voice files, resolved on the first PlayVoice call and deleted
        /// recursively in LeaveGameState.
        /// </summary>
        private string voiceDownloadFilePaths;

        /// <summary>
        /// Sender info built once by Req_SendPrivateMsg and refreshed on every later send.
        /// </summary>
        private ChatActorInfo playerChatActorInfo;

        /// <summary>
        /// Pending outgoing private message, stored by Req_SendPrivateMsg and consumed by
        /// Recv_9_7Msg; only one can wait at a time, so a newer send replaces it.
        /// </summary>
        public static ChatStruct chat1;

        /// <summary>
        /// Target of the pending chat1 message, handed to HandelChatPrivateMessage when the (9, 7)
        /// reply arrives.
        /// </summary>
        public static ChatActorInfo chat2;

        /// <summary>
        /// Cached private-chat block setting: null until Recv_PrivateMsg first reads it from local
        /// settings, then kept in sync by SetShieldPrivateChat.
        /// </summary>
        private static bool? _isShieldPrivateChat;

        /// <summary>
        /// Per-channel unread flag, used instead of window markers while no chat window exists.
        /// </summary>
        [NoToLuaAttribute]

        public Dictionary<int, bool> ChannelNewMessage = new Dictionary<int, bool>();

        public Dictionary<UInt32, object> PrivateChatList { get; set; }
        #endregion

        #region 启动
        /// <summary>
        /// Binds the static receive handlers to their (9, n) message pairs on the network manager.
        /// </summary>
        [NoToLuaAttribute]
        public void StartupApplication()
        {
            NetworkManager.Instance.Register(9, 1, Recv_PublicChatMsg);
            NetworkManager.Instance.Register(9, 2, Recv_SystemMsg);
            NetworkManager.Instance.Register(9, 3, Recv_PrivateMsg);
            NetworkManager.Instance.Register(9, 7, Recv_9_7Msg);
            ChatSettings c = ChatSettings.GetChatSettings();
        }
        #endregion

        #region 游戏状态切换

        /// <summary>
        /// Installs the voice error handler, which shows the error text as a three-second toast,
        /// and the translation callback that turns a finished recording into a chat message;
        /// LeaveGameState removes both.
        /// </summary>
        [NoToLuaAttribute]
        public void EnterGameState()
        {
            GVoiceCompoment.SetGVoiceErrorHandler(errMsg =>
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast(errMsg, 3f);
            });

            GVoiceCompoment.SetGVoiceTranslatorCompleteHandler(GVoiceTranslatorCompleteHandler);
        }

        [NoToLuaAttribute]
        public void LeaveGameState()
        {
            // Must come first: it saves the contact list and each contact's history to disk, which
            // needs m_MainPlayerID to still be set and the history lists to still hold their
            // messages.
            ClearMChatPrivateMessageLookup();
            foreach (var channelkv in mChatMessageBuffer)
            {
                channelkv.Value.Cleanup();
            }

            mChatPrivateMessageLookup.Clear();

            mSystemMessagePool.Clear();
            mChatStructPool.Clear();
            // Setting the properties rather than the backing fields lets their setters Release the
            // references they retained.
            playerChatActorInfo = null;
            FocusChatStruct = null;
            m_MainPlayerID = 0;
            LastChannel = -1;
            Recording = false;
            GVoiceCompoment.SetGVoiceErrorHandler(null);
            GVoiceCompoment.SetGVoiceTranslatorCompleteHandler(null);
            // Downloaded voice files are kept only for the session, so the whole folder is removed
            // here.
            if (!string.IsNullOrEmpty(voiceDownloadFilePaths))
            {
                if (System.IO.Directory.Exists(voiceDownloadFilePaths))
                {
                    System.IO.Directory.Delete(voiceDownloadFilePaths, true);
                }
            }
            voiceDownloadFilePaths = string.Empty;
            // Clears the chat window singleton so later calls treat the window as absent.
            GameLogic.GUI.ChatWindow.HasInstance = false;
            GameLogic.GUI.ChatWindow.Instance = null;
            BlackList = null;
            CurrentPrivateChatTarget = null;
            RecentChatActorInfoList.Clear();
        }
        #endregion

        #region 关闭
        [NoToLuaAttribute]
        public void QuitApplication()
        {
        }
        #endregion

        #region 对外消息回收
        /// <summary>
        /// Clears actorInfo so the pooled struct holds no actor reference; the caller must not use
        /// p after this.
        /// </summary>
        [NoToLuaAttribute]
        public void Recycle(ChatStruct p)
        {
            p.actorInfo = null;
            mChatStructPool.Enqueue(p);
        }

        /// <summary>
        /// Returns a system message to the pool that HandleSystemMessage draws from.
        /// </summary>
        [NoToLuaAttribute]
        public void Recycle(SystemMessage p)
        {
            mSystemMessagePool.Enqueue(p);
        }
        #endregion

        #region 初始化
        /// <summary>
        /// Sets the singleton and starts the StartPlay loop that drives voice auto-play for the
        /// life of the component.
        /// </summary>
        void Awake()
        {
            Instance = this;
            StartCoroutine(StartPlay());
        }

        /// <summary>
        /// Builds buffers in two passes. Example: config channel 1 receives [1, 2] and channel 3
        /// receives [2]; the lookup becomes 1 -&gt; [ch1] and 2 -&gt; [ch1, ch3], and the aggregate
        /// accepts [1, 3]. It runs once per instance, since Dictionary.Add throws on the repeated
        /// keys a second call would add.
        /// </summary>
        [NoToLuaAttribute]
        public void InitialzeChannels()
        {
            ChatSettings c = ChatSettings.GetChatSettings();
            foreach (var k in c.channel_settings)    //create all vis channel
            {
                var d = k.Value;
                // Channels that receive nothing get no buffer and no unread flag.
                if (d.recv_channel == null || d.recv_channel.Count == 0)
                {
                    continue;
                }

                VisiableChatChannel b = new VisiableChatChannel();
                b.AcceptChannels = d.recv_channel;
                b.MaxBuf = d.maxBuf;
                b.ChannelID = k.Key;
                // Channel 4's buffer size also sets the per-actor private history cap.
                if (b.ChannelID == 4)
                    MaxPrivateChatBuf = d.maxBuf;
                mChatMessageBuffer.Add(k.Key, b);

                ChannelNewMessage[k.Key] = false;
            }


            // Aggregate buffer 100 (cap 50). It is never placed in the reverse lookup; the receive
            // paths enqueue into it directly.
            VisiableChatChannel a = new VisiableChatChannel();
            a.ChannelID = 100;
            a.MaxBuf = 50;

            foreach (var kv in mChatMessageBuffer)
            {
                VisiableChatChannel b = kv.Value;
                for (int i = 0; i < b.AcceptChannels.Count; i++)
                {
                    int acceptChannel = b.AcceptChannels[i];

                    List<VisiableChatChannel> linklistChannels = null;
                    if (!mVisibleChannelLookup.TryGetValue(acceptChannel, out linklistChannels))
                    {
                        linklistChannels = new List<VisiableChatChannel>();
                        mVisibleChannelLookup.Add(acceptChannel, linklistChannels);
                    }

                    linklistChannels.Add(b);
                }
                // The aggregate records visible buffer ids, not incoming channel ids.
                a.AcceptChannels.Add(kv.Key);
            }

            // Added after the loop so the loop never sees the aggregate itself.
            mChatMessageBuffer.Add(a.ChannelID, a);

            // System Messages do not need to bind with any channel
        }

        /// <summary>
        /// Parallel arrays read by the same index, with types deciding the count; each pose must
        /// fit in a byte or Convert.ToByte throws OverflowException.
        /// </summary>
        public static void InitSysShowPos(int[] types, int[] titles, int[] poses)
        {
            NoticeTypeDic.Clear();
            for (int i = 0; i < types.Length; i++)
            {
                NoticeTypeDic[types[i]] = new NoticeType()
                {
                    Pos = Convert.ToByte(poses[i])
                    ,
                    Title = titles[i]
                    ,
                    Type = types[i]
                };
            }
        }
        #endregion

        #region 发送

        /// <summary>
        /// 公共聊天频道发送验证，
        /// 等级，cd频率限制
        /// </summary>
        /// <param name="message"></param>
        /// <param name="channelID"></param>
        /// <returns></returns>
        bool _ChannelCheck(string message, int channelID, bool? needMoney = null)
        {
            // The length limit applies to every channel, even ones with no settings entry; the
            // error goes through HandleSystemMessage as notice type 5, so it appears only if type
            // 5 is configured.
            if (message.Length > ChatSettings.MaxInput)
            {
                var channelName = Language.Get(string.Format("chat_channel_{0}", channelID));
                var error = Language.Get("chat_max_input_error");
                Instance.HandleSystemMessage(0, 5, error, eChatChannel.eSystem);
                return false;
            }

            var d = ChatSettings.GetChatSettings();

            ChatSettings.Chat_requirement c = null;
            // A channel with no settings entry skips the level and cooldown checks.
            if (d.channel_settings.TryGetValue(channelID, out c))
            {
                var player = GameState.PlayerAvatarControl.PlayerAvatar;
                if (player.attribute.level < c.level)
                {

                    var channelName = Language.Get(string.Format("chat_channel_{0}", channelID));
                    string error = string.Format(Language.Get("chat_send_lvl_error"), c.level, channelName);
                    Instance.HandleSystemMessage(0, 5, error, eChatChannel.eSystem);
                    return false;
                }

                // Starting at MaxValue lets a channel that has never been used pass the cooldown
                // test.
                float timediff = float.MaxValue;

                float lastTiem = 0;

                if (Instance.mChannelCD.TryGetValue(channelID, out lastTiem))
                {
                    timediff = (UnityEngine.Time.time - lastTiem);
                }

                // Example: cdtime 10, last send at 100, now 103.5 gives timediff 3.5 and cachedSec
                // (int)6.5 = 6, so it is rejected; at 109.5 cachedSec truncates to 0 and the send
                // passes a little early.
                if (timediff < c.cdtime)
                {
                    // Paid sends (needMoney true) ignore the cooldown entirely.
                    if (needMoney != null && needMoney.HasValue && needMoney.Value) { }
                    else
                    {
                        var cachedSec = (int)(c.cdtime - timediff);
                        if (cachedSec > 0)
                        {
                            var channelName = Language.Get(string.Format("chat_channel_{0}", channelID));
                            var error = string.Format(Language.Get("您的发言过于频繁，请{0}秒后再试"), cachedSec);
                            GameInterface.SendPlayerNotify(error);
                            Instance.HandleSystemMessage(0, 4, error, eChatChannel.eSystem);
                            return false;
                        }
                    }
                }
            }

            // Only unpaid sends restart the cooldown, so a paid send leaves the free send timer
            // where it was.
            if (needMoney == null || !needMoney.Value)
            {
                Instance.mChannelCD[channelID] = UnityEngine.Time.time;
            }
            return true;
        }

        /// <summary>
        /// Messages starting with '@' skip _ChannelCheck, and with it the length, level and
        /// cooldown checks. Paid sends are checked against the caller's channel and then sent on
        /// eCountry. Convert.ToByte throws if channelID is above 255.
        /// </summary>
        [NoToLuaAttribute]
        static bool _Req_SendPublicMsg(int channelID, string msg, bool isNeedMoney = false, int msgType = (int)SendVoiceType.Common)
        {
            if (!GameState.PlayerAvatarControl.HasPlayer)
            {
                return false;
            }

            if (string.IsNullOrEmpty(msg))
            {
                return false;
            }
            else if (msg[0] != '@' && !Instance._ChannelCheck(msg, channelID, isNeedMoney))
            {
                return false;
            }

            if (!isNeedMoney)
            {
                Instance.mChannelCD[channelID] = UnityEngine.Time.time;
            }

            if (isNeedMoney)
                channelID = (int)eChatChannel.eCountry;
            Protocol_9.Protocol_1_send(Convert.ToByte(channelID), Convert.ToByte(isNeedMoney), Convert.ToByte(msgType), msg);
            return true;
        }

        /// <summary>
        /// The Lua OnPublicSend event fires with the result, including false, so Lua hears about
        /// every attempt; this needs BindLua to have run.
        /// </summary>
        public static bool Req_SendPublicMsg(int channelID, string msg, bool isNeedMoney = false, int msgType = (int)SendVoiceType.Common)
        {
            bool ret = _Req_SendPublicMsg(channelID, msg, isNeedMoney, msgType);
            Instance._OnPublicSendEvent(ret, channelID);
            return ret;
        }
        #endregion

        #region 接收

        [NoToLuaAttribute]
        protected static void Recv_PublicChatMsg(NetPacket np)
        {
            // Early returns here leave the packet unread.
            if (Instance == null)
            {
                return;
            }
            if (GameState.PlayerAvatarControl.PlayerAvatar == null)
            {
                return;
            }

            ChatStruct info = null;

            // Reuses a pooled struct when one exists; Reset sets it up as a public message.
            if (Instance.mChatStructPool.Count > 0)
            {
                info = Instance.mChatStructPool.Dequeue();
                info.Reset(eChatMessageType.ePublic);
            }
            else
            {
                info = new ChatStruct(eChatMessageType.ePublic);
            }

            int filterlvl;
            byte flag;
            Protocol_1_recv(np, out filterlvl, info, out flag);

            // Messages from any blacklisted actor id are dropped before display and before the Lua
            // event.
            if (BlackList != null && BlackList.Length > 0)
            {
                for (int n = 0; n < BlackList.Length; n++)
                {
                    if (info.actorInfo.actorID == BlackList[n])
                    {
                        return;
                    }
                }
            }
            // filterlvl is the minimum reader level sent with the message; readers below it never
            // see it.
            var level = GameState.PlayerAvatarControl.PlayerAvatar.attribute.level;
            if (level < filterlvl)
            {
                return;
            }

            // Ids come from a counter shared with private and system messages, so every message
            // gets a distinct increasing id.
            info.id = ++ChatMessageBase.guid;
            if (filterlvl != 0)
            {
                if (GameState.PlayerAvatarControl.PlayerAvatar.attribute.level < filterlvl)
                {
                    return;
                }
            }

            info.msg = DecodeEmot(info.msg);
            // For the player's own message containing "fengxianview", the text becomes group 3 of
            // the first href match that holds the marker, minus its "fengxianview," prefix.
            if (info.actorInfo.actorID == GameState.PlayerAvatarControl.PlayerAvatar.attribute.id)
            {
                if (info.msg.IndexOf("fengxianview") >= 0)
                {
                    MatchCollection words = LinkImageText.s_HrefRegex.Matches(info.msg);
                    for (int i = 0; i < words.Count; ++i)
                    {
                        if (words[i].Groups[3].Value.IndexOf("fengxianview") >= 0)
                        {
                            info.msg = words[i].Groups[3].Value.Replace("fengxianview,", string.Empty);
                            break;
                        }
                    }
                }
            }

            Instance.HandelChatPublicMessage(info);

            // Lua is told after the C# buffers and handlers have the message.
            Instance._OnPublicReceEvent(true, info.channelID, flag, info.actorInfo.actorID,
                info.actorInfo.actorName, info.msg, info.actorInfo.serverID);
        }

        /// <summary>
        /// 系统消息
        /// </summary>
        /// <param name="np"></param>
        [NoToLuaAttribute]
        protected static void Recv_SystemMsg(NetPacket np)
        {
            if (Instance == null)
            {
                return;
            }

            // The packet is read in full before the player check, so the message is consumed even
            // when it is dropped.
            byte filterlvl;
            byte notice_type;
            string msg;
            Protocols.Protocol_9.Protocol_2_recv(np, out filterlvl, out notice_type, out msg);

            if (!GameState.PlayerAvatarControl.HasPlayer)
            {
                return;
            }

            var level = GameState.PlayerAvatarControl.PlayerAvatar.attribute.level;
            if (level < filterlvl)
            {
                return;
            }

            // The level filter runs again inside HandleSystemMessage.
            Instance.HandleSystemMessage(filterlvl, notice_type, msg, eChatChannel.eSystem);
        }

        /// <summary>
        /// Wire order: ushort filter level, byte channel, byte flag, player info struct, string
        /// text. A flag of 1 sets IsGuangBo, and vipinfo becomes [VIPAct, VIPLevel].
        /// </summary>
        [NoToLuaAttribute]
        public static void Protocol_1_recv(NetPacket np, out int param_1, ChatStruct data, out byte flag)
        {
            param_1 = np.ReadUShort();
            byte channel = np.ReadByte();
            flag = np.ReadByte();
            ChatPlayerInfoStruct playerInfo = ChatPlayerInfoStruct.CreateChatPlayInfoStruct(np);
            string msg = np.ReadString();

            ChatActorInfo actor = Instance.AllocChatActorInfo((uint)playerInfo.ActorID);
            actor.actorlevel = playerInfo.ActorLevel;
            actor.icon = playerInfo.Icon;
            actor.actorName = playerInfo.ActorName;
            actor.serverID = playerInfo.ServerID;
            actor.Job = playerInfo.Job;
            actor.IsGuangBo = flag == 1;
            actor.vipinfo = new List<byte>();
            actor.vipinfo.Add(playerInfo.VIPAct);
            actor.vipinfo.Add(playerInfo.VIPLevel);

            data.msg = msg;
            data.actorInfo = actor;
            data.channelID = channel;
        }

        /// <summary>
        /// Wire order: uint actor id, int server id, name, ushort level, job, icon, an int and a
        /// byte read only to stay aligned, two VIP bytes, then text. No channel is read, so the
        /// caller must set it.
        /// </summary>
        [NoToLuaAttribute]
        public static void Protocol_3_recv(NetPacket np, ChatStruct data)
        {
            uint actorID = np.ReadUInt();
            int serverID = np.ReadInt();
            string actorName = np.ReadString();
            ushort level = np.ReadUShort();
            byte job = np.ReadByte();
            byte icon = np.ReadByte();
            np.ReadInt();
            np.ReadByte();
            byte vipAct = np.ReadByte();
            byte vipLevel = np.ReadByte();
            string msg = np.ReadString();

            ChatActorInfo actor = Instance.AllocChatActorInfo(actorID);
            actor.actorlevel = level;
            actor.actorName = actorName;
            actor.icon = icon;
            actor.vipinfo = new List<byte>();
            actor.vipinfo.Add(vipAct);
            actor.vipinfo.Add(vipLevel);
            data.msg = msg;
            actor.Job = job;
            actor.serverID = serverID;
            data.actorInfo = actor;
        }

        public static void SetOnlineFlag(UInt32 actorID, bool flag)
        {
            Instance._SetOnlineFlag(actorID, flag);
        }

        public static void UpdateChatActorRelation(UInt32 id, string relation)
        {
            Instance._UpdateChatActorRelation(id, relation);
        }

        /// <summary>
        /// Parallel arrays: each id gets the relation key at the same index.
        /// </summary>
        public static void InitChatActorRelationt(UInt32[] ids, string[] relattions)
        {
            Instance._InitChatActorRelationt(ids, relattions);
        }

        /// <summary>
        /// Takes a pooled struct when one exists, marks it private and gives it a fresh shared id;
        /// the caller fills in the text, actor and channel.
        /// </summary>
        public static ChatStruct CreatePrivateChatStruct()
        {
            ChatStruct info = null;

            if (Instance.mChatStructPool.Count > 0)
            {
                info = Instance.mChatStructPool.Dequeue();
                info.Reset(eChatMessageType.ePrivate);
            }
            else
            {
                info = new ChatStruct(eChatMessageType.ePrivate);
            }

            info.id = ++ChatMessageBase.guid;
            return info;
        }

        /// <summary>
        /// Delivers a public message three ways: to every buffer that accepts its channel plus the
        /// aggregate, to handlers whose current buffer accepts it, and as an unread marker or flag.
        /// </summary>
        [NoToLuaAttribute]
        public void HandelChatPublicMessage(ChatStruct info)
        {
            var linkshows = mVisibleChannelLookup;

            var replys = ChatMessageHandlers;

            {
                List<VisiableChatChannel> showlinkchannels = null;
                if (linkshows.TryGetValue(info.channelID, out showlinkchannels))
                {
                    for (int i = 0; i < showlinkchannels.Count; i++)
                    {
                        var ch = showlinkchannels[i];
                        ch.Enqueue(info);
                    }
                }

                // The aggregate gets every public message, whether or not any visible buffer
                // accepted it.
                mChatMessageBuffer[100].Enqueue(info);
            }

            bool IsAcceptByOtherChannel = false;

            for (int i = 0; i < replys.Count; i++)
            {
                var o = replys[i];
                VisiableChatChannel ctx = null;
                // The Contains call uses ctx directly, so each handler's CurrentChannel must be a
                // key of mChatMessageBuffer.
                var exis = mChatMessageBuffer.TryGetValue(o.CurrentChannel, out ctx);
                if (ctx.AcceptChannels.Contains(info.channelID))
                {
                    o.OnRecvChatMessage(info, o.name);
                    IsAcceptByOtherChannel = true;
                }
            }

            if (GameLogic.GUI.ChatWindow.Instance != null)
            {
                // With a window open, the marker is set if no handler took the message or if the
                // window is showing a different channel.
                if (!IsAcceptByOtherChannel||(GameLogic.GUI.ChatWindow.Instance != null && GameLogic.GUI.ChatWindow.Instance.CurrentChannel != info.channelID)) 
                {
                    GameLogic.GUI.ChatWindow.Instance.SetChannelMarker(info.channelID, true);
                }
            }
            else
            {
                // With no window, only messages from other actors raise the unread flag.
                if(info.actorInfo.actorID!=GameState.PlayerAvatarControl.PlayerAvatar.attribute.id)
                {
                    ChannelNewMessage[info.channelID] = true;
                }
            }
        }

        [NoToLuaAttribute]
        public void HandleSystemMessage(byte param_1, byte param_2, string param_3, eChatChannel channleID = eChatChannel.eSystem)
        {
            var player = GameState.PlayerAvatarControl.PlayerAvatar;
            if (player == null)
            {
            }
            else if (player.attribute.level < param_1)
            {
            }
            else
            {
                NoticeType nt = null;
                if (!NoticeTypeDic.TryGetValue(param_2, out nt))
                {
                    return;
                }
                byte senddingType = nt.Pos;
                // Messages whose position includes the dialog bit go only to Lua OnShowDialog and
                // never reach the buffers or handlers.
                if ((senddingType & (byte)SystemMessageType.eShowPosDialog) != 0)
                {
                    _OnShowDialogEvent(senddingType, param_3);
                    return;
                }

                SystemMessage info = null;
                if (mSystemMessagePool.Count == 0)
                {
                    // The pooled branch copies show_pos from NoticeTypeDic itself; here type and
                    // text go to the constructor.
                    info = new SystemMessage(param_2, param_3);
                }
                else
                {
                    info = mSystemMessagePool.Dequeue();
                    info.type = param_2;
                    info.msg = param_3;

                    info.show_pos = NoticeTypeDic[info.type].Pos;
                }
                info.id = ++ChatMessageBase.guid;

                var endpointch = mVisibleChannelLookup;

                List<VisiableChatChannel> selsctch = null;
                int val = info.show_pos;
                // Only messages whose position has the chat window bit are buffered, into
                // channleID's visible buffers plus the aggregate.
                if (IsShowPosChat(val))
                {
                    if (endpointch.TryGetValue((int)channleID, out selsctch))
                    {
                        for (int i = 0; i < selsctch.Count; i++)
                        {
                            selsctch[i].Enqueue(info);
                        }

                        mChatMessageBuffer[100].Enqueue(info);
                    }
                    else
                    {
                        // Reached when no visible buffer accepts channleID; the message is logged
                        // and not buffered, though the handlers below still get it.
                        Debug.LogErrorFormat(
                            "[chat] chat message goes nowhere {0} {1}", 0, info.msg
                            );
                    }
                }
                // Handlers get every message that passed the filters, whether or not it was
                // buffered.
                for (int i = 0; i < SystemMessageHandlers.Count; i++)
                {
                    ChatHandlerBase o = SystemMessageHandlers[i];
                    o.OnRecvSystemMessage(info, o.name);
                }
            }
        }

        /// <summary>
        /// Takes the channel as an int so callers without the enum can use it, then casts it to
        /// eChatChannel.
        /// </summary>
        public void LocalSystemMessage(byte param_1, byte param_2, string param_3, int channleID)
        {
            HandleSystemMessage(param_1, param_2, param_3, (eChatChannel)channleID);
        }

        #endregion

        #region 访问

        [NoToLuaAttribute]
        public RefList<ChatMessageBase> GetPublicChatMessageList(int key)
        {
            // The Dictionary indexer throws KeyNotFoundException for a channel with no buffer.
            return mChatMessageBuffer[key].GetMessageList();
        }

        [NoToLuaAttribute]
        public void AddChatMessageList(int channel,ChatMessageBase o)
        {
            mChatMessageBuffer[channel].Enqueue(o);
        }

        #endregion

        #region 客户代码侦听消息注册
        [NoToLuaAttribute]
        public static void OnActorClickEvent(ChatStruct data)
        {
            Instance._OnActorClickEvent(data);
        }

        [NoToLuaAttribute]
        public static void OnHRefClickEvent(string which, float x, float y, string name, string val, GameObject gameObject)
        {
            Instance._OnHRefClickEvent(which, x, y, name, val, gameObject);
        }

        [NoToLuaAttribute]
        public static void RegisterSystemMessageHandlers(ChatHandlerBase o)
        {
            // Registration is skipped when there is no Instance, but the unregister methods below
            // dereference Instance directly.
            if (null != Instance) Instance.SystemMessageHandlers.Add(o);
        }

        [NoToLuaAttribute]
        public static void RegisterChatMessageHandlers(ChatHandlerBase o)
        {
            if (null != Instance) Instance.ChatMessageHandlers.Add(o);
        }

        [NoToLuaAttribute]
        public static void UnRegisterSystemMessageHandlers(ChatHandlerBase o)
        {
            Instance.SystemMessageHandlers.Remove(o);
        }

        [NoToLuaAttribute]
        public static void UnRegisterChatMessageHandlers(ChatHandlerBase o)
        {
            Instance.ChatMessageHandlers.Remove(o);
        }

        public static void Initialize()
        {
            Instance.InitialzeChannels();
        }

        public static void BindLua(string tablename)
        {
            Instance._BindLua(tablename);
        }

        public static void UnBindLua()
        {
            Instance._UnBindLua();
        }

        /// <summary>
        /// Gets the named Lua table and binds slot i to the function named after event i; the 10
        /// here equals eChatLuaTableEvents.MAX, the number of slots the loop fills.
        /// </summary>
        [NoToLuaAttribute]
        void _BindLua(string tablename)
        {
            LuaInterface.LuaTable t = LuaClient.GetMainState().GetTable(tablename, true);
            mLuaMethodTable = new Lua.LuaMethodTable(t, 10);
            for (int i = 0; i < (int)eChatLuaTableEvents.MAX; ++i)
            {
                mLuaMethodTable.SetMethod(i, ((eChatLuaTableEvents)i).ToString());
            }
        }

        [NoToLuaAttribute]
        protected void _OnHRefClickEvent(string which, float x, float y, string name, string args, GameObject gameObject)
        {
            if (mLuaMethodTable != null)
            {
                // Lua gets x and y first, then which, name and args, which is a different order
                // from this method's parameters.
                mLuaMethodTable.Call<float, float, string, string, string, GameObject>((int)eChatLuaTableEvents.OnHRefClick, x, y, which, name, args, gameObject);
            }
        }

        [NoToLuaAttribute]
        protected void _OnShowDialogEvent(byte name, string msg)
        {
            if (mLuaMethodTable != null)
                mLuaMethodTable.Call<byte, string>((int)eChatLuaTableEvents.OnShowDialog, name, msg);
        }

        /// <summary>
        /// Records the clicked actor as FocusChatStruct, which retains it and feeds
        /// LastClickActorStructID, then calls Lua manually with the table as self followed by name,
        /// id, level, icon and server id.
        /// </summary>
        [NoToLuaAttribute]
        protected void _OnActorClickEvent(ChatStruct data)
        {
            if (mLuaMethodTable != null)
            {
                var luastate = LuaClient.GetMainState();
                var method = mLuaMethodTable.GetMethod((int)eChatLuaTableEvents.OnActorClick);
                var selfptr = mLuaMethodTable.GetLuaTable();
                var actordata = data.actorInfo;
                FocusChatStruct = actordata;

                method.BeginPCall();
                selfptr.Push();

                method.PushOne();

                method.Push(actordata.actorName);
                method.Push(actordata.actorID);
                method.Push((int)actordata.actorlevel);
                method.Push((int)actordata.icon);
                method.Push(actordata.serverID);

                method.PCall();
                method.EndPCall();
            }
        }

        [NoToLuaAttribute]
        protected void _OnPublicSendEvent(bool ret, int channelID)
        {
            // Calls the method table with no null check, so this and the forwarders below need
            // BindLua to have run first.
            mLuaMethodTable.Call<bool, int>((int)eChatLuaTableEvents.OnPublicSend, ret, channelID);
        }

        [NoToLuaAttribute]
        protected void _OnPrivateSendEvent(bool ret, UInt32 actorID, string actorName, string message)
        {
            mLuaMethodTable.Call<bool, uint, string, string>((int)eChatLuaTableEvents.OnPrivateSend, ret, actorID, actorName, message);
        }

        [NoToLuaAttribute]
        protected void _OnPublicReceEvent(bool ret, int channelID, byte flag, uint actorId, string actorName, string message, int serverid)
        {
            mLuaMethodTable.Call<bool, int, byte, uint, string, string, int>((int)eChatLuaTableEvents.OnPublicReceive, ret, channelID, flag, actorId, actorName, message, serverid);
        }

        //接受私聊消息
        [NoToLuaAttribute]
        protected void _OnPriveateReceEvent(bool ret, uint actorID, string actorName, string message, byte icon, int job, ushort level, int serverid)
        {
            mLuaMethodTable.Call<bool, uint, string, string, byte, int, ushort, int>((int)eChatLuaTableEvents.OnPirvateReceive, ret, actorID, actorName, message, icon, job, level, serverid);
        }

        /// <summary>
        /// ret is not passed on; Lua gets only the actor fields.
        /// </summary>
        [NoToLuaAttribute]
        public void _ShowXiaoXiTongZhi2
            (bool ret, uint actorID, string actorName, byte icon, int job, UInt16 level)
        {
            mLuaMethodTable.Call<uint, string, byte, int, UInt16>((int)eChatLuaTableEvents.ShowXiaoXiTongZhi2,
                actorID, actorName, icon, job, level);
        }

        [NoToLuaAttribute]
        public void _HideXiapXiTongZhi2()
        {
            mLuaMethodTable.Call((int)eChatLuaTableEvents.HideXiapXiTongZhi2);
        }

        [NoToLuaAttribute]
        public void _OpenChatWin()
        {
            mLuaMethodTable.Call((int)eChatLuaTableEvents.OpenChatWin);
        }

        [NoToLuaAttribute]
        void _UnBindLua()
        {
            // Disposing the table releases its Lua references; a second call does nothing because
            // the field is nulled.
            if (mLuaMethodTable != null)
            {
                mLuaMethodTable.Dispose();
                mLuaMethodTable = null;
            }
        }
        #endregion

        #region 关系标签

        /// <summary>
        /// Actor id to a language key; GetRelationTag localizes it and falls back to "relation_0"
        /// when there is no entry.
        /// </summary>
        [NoToLuaAttribute]
        public Dictionary<uint, string> ChatActorRelationTag = new Dictionary<uint, string>();
        [NoToLuaAttribute]
        void _UpdateChatActorRelation(uint id, string relation)
        {
            ChatActorRelationTag[id] = relation;
        }

        [NoToLuaAttribute]
        void _InitChatActorRelationt(uint[] ids, string[] relattions)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                ChatActorRelationTag[ids[i]] = relattions[i];
            }
        }

        /// <summary>
        /// Updates only the first matching recent entry, then refreshes the window's recent list if
        /// a window exists.
        /// </summary>
        [NoToLuaAttribute]
        void _SetOnlineFlag(uint actorID, bool flag)
        {
            for (int i = 0; i < RecentChatActorInfoList.Count; i++)
            {
                if (RecentChatActorInfoList[i].actorID == actorID)
                {
                    RecentChatActorInfoList[i].online = flag;
                    if (GameLogic.GUI.ChatWindow.Instance)
                    {
                        GameLogic.GUI.ChatWindow.Instance.OnRecentChatActorRefresh();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// 需要对这个处理异步的情况
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        [NoToLuaAttribute]
        public string GetRelationTag(uint tag)
        {
            string rId = null;
            if (ChatActorRelationTag.TryGetValue(tag, out rId))
            {
                return Language.Get(rId);
            }

            return Language.Get("relation_0");
        }

        [NoToLuaAttribute]
        public bool GetNewMessage(uint uid)
        {
            return true;
        }
        #endregion

        #region 本地消息处理

        /// <summary>
        /// Restores the contact list and private histories for one player. The contact file holds
        /// ';'-separated entries with '-'-separated fields: job, id, name, level, last chat time,
        /// unread flag, icon. Each peer folder under PrivateChat holds a file with the same name as
        /// the folder.
        /// </summary>
        [NoToLuaAttribute]
        public void LoadLocalPricateChatMsg(int actorid)
        {
            m_MainPlayerID = actorid;
            mLianXiRenList.Clear();
            WriteUserDataHelper lianxirenWriteUserDataHelper = new WriteUserDataHelper(actorid.ToString(), string.Empty, "LianXiRen");

            string lianxirenLocalPath = System.IO.Path.Combine(lianxirenWriteUserDataHelper.StorePath, "LianXiRen");

            if (System.IO.File.Exists(lianxirenLocalPath))
            {
                string s = Encoding.UTF8.GetString(System.IO.File.ReadAllBytes(lianxirenLocalPath));
                string[] itemsString = s.Split(';');

                for (int i = 0; i < itemsString.Length; i++)
                {
                    // Skips the empty piece after the trailing ';'.
                    if (string.IsNullOrEmpty(itemsString[i])) continue;
                    string[] parts = itemsString[i].Split('-');
                    // Names and dates may contain '-', so the level field is found by searching.
                    // Example: parts [job, id, "A", "B", "35", d1, d2, d3, "true", "7"] gives
                    // levelIndex 4, name "A-B" from two parts, and a date joined from parts 5 to 7
                    // (10 - 4 - 3 = 3 parts).
                    int levelIndex = FindLianXiRenLevelIndex(parts);

                    LianXiRenItem item = new LianXiRenItem()
                    {
                        ActorId = Convert.ToUInt32(parts[1]),
                        Job = Convert.ToByte(parts[0]),
                        Name = string.Join("-", parts, 2, levelIndex - 2),
                        Level = Convert.ToInt32(parts[levelIndex]),
                        LastChatTime = Convert.ToDateTime(string.Join("-", parts, levelIndex + 1, parts.Length - levelIndex - 3)),
                        HasUnReadMsg = Convert.ToBoolean(parts[parts.Length - 2]),
                        Icon = Convert.ToByte(parts[parts.Length - 1]),
                    };

                    mLianXiRenList[item.ActorId] = item;
                }
            }

            WriteUserDataHelper writeUserDataHelper = new WriteUserDataHelper(actorid.ToString(), string.Empty, "PrivateChat");


            var userdirs = new System.IO.DirectoryInfo(writeUserDataHelper.StorePath).GetDirectories();
            if (userdirs.Length == 0)
            {
                return;
            }

            PrivateChatDeSerializer pd = new PrivateChatDeSerializer();

            for (int i = 0; i < userdirs.Length; i++)
            {
                string localpath = System.IO.Path.Combine(userdirs[i].FullName, userdirs[i].Name);
                byte[] ls = System.IO.File.ReadAllBytes(localpath);

                var li = pd.GetObject(ls);

                RefList<ChatMessageBase> messageList = null;
                // The folder name is the peer's actor id; Convert.ToUInt32 throws if it is not a
                // number.
                if (!mChatPrivateMessageLookup.TryGetValue(Convert.ToUInt32(userdirs[i].Name), out messageList))
                {
                    messageList = new RefList<ChatMessageBase>();
                    mChatPrivateMessageLookup.Add(Convert.ToUInt32(userdirs[i].Name), messageList);
                }

                // The first saved message's actor becomes the recent-list entry for that peer.
                Instance.RecentChatActorInfoList.Add(((li[0] as ChatStruct).actorInfo));

                for (int n = 0; n < li.Count; n++)
                {
                    // Loaded messages go through the same cap as live ones, so only the last
                    // MaxPrivateChatBuf survive.
                    AddPrivateChatBuffer(messageList, li[n] as ChatStruct);
                }
            }

            pd.Dispose();
        }

        /// <summary>
        /// Tries each index from 3 upward and returns the first where that part is an int and the
        /// parts between it and the last two form a DateTime. Starting at 3 keeps at least one name
        /// part, and the upper bound leaves room for a date and the two trailing fields; 3 is also
        /// the fallback.
        /// </summary>
        private static int FindLianXiRenLevelIndex(string[] parts)
        {
            int level;
            DateTime time;
            for (int k = 3; k <= parts.Length - 4; k++)
            {
                if (int.TryParse(parts[k], out level) && DateTime.TryParse(string.Join("-", parts, k + 1, parts.Length - k - 3), out time))
                {
                    return k;
                }
            }
            return 3;
        }

        /// <summary>
        /// Writes the contact file in the field order LoadLocalPricateChatMsg parses, saves each
        /// contact's history, then empties the history map. LastChatTime is written with default
        /// DateTime formatting and read back with Convert.ToDateTime, so both rely on the same
        /// culture.
        /// </summary>
        [NoToLuaAttribute]
        public void ClearMChatPrivateMessageLookup()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var kv in mLianXiRenList)
            {
                LianXiRenItem item = kv.Value;
                sb.Append(string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6};", item.Job, item.ActorId, item.Name, item.Level, item.LastChatTime, item.HasUnReadMsg.ToString().ToLower(), item.Icon));

                // Only contacts with a history list in the lookup produce a file.
                WriteLocalChat(kv.Key);
            }

            var lianxirenWriteUserDataHelper = new WriteUserDataHelper(m_MainPlayerID.ToString(), string.Empty, "LianXiRen");

            lianxirenWriteUserDataHelper.WriteAllBytes("LianXiRen", Encoding.UTF8.GetBytes(sb.ToString()));

            mChatPrivateMessageLookup.Clear();
        }

        [NoToLuaAttribute]
        public void HandelChatPrivateMessage(ChatStruct info, bool IsPlayer = false, ChatActorInfo target = null)
        {
            this.HandelChatPrivateMessageMain(info, IsPlayer, target);
        }

        /// <summary>
        /// Saves one peer's history into a file named by the peer id, the file name the load loop
        /// expects inside each peer folder; nothing is written without a main player or a history
        /// for that peer.
        /// </summary>
        [NoToLuaAttribute]
        public void WriteLocalChat(uint targetactorId)
        {
            if (m_MainPlayerID != 0)
            {
                int mainPlayerId = m_MainPlayerID;
                RefList<ChatMessageBase> messageList = null;
                if (mChatPrivateMessageLookup.TryGetValue(targetactorId, out messageList))
                {
                    WriteUserDataHelper plWriteUserDataHelper = new WriteUserDataHelper(mainPlayerId.ToString(), targetactorId.ToString(), "PrivateChat");
                    PrivateChatSerializer ps = new PrivateChatSerializer(1024);
                    var d = ps.GetBytes(mChatPrivateMessageLookup[targetactorId]);
                    ps.Dispose();

                    plWriteUserDataHelper.WriteAllBytes(targetactorId.ToString(), d);
                }
            }
        }

        /// <summary>
        /// Incoming messages (IsPlayer false) find or add the sender in the recent list; confirmed
        /// outgoing ones (IsPlayer true) use the caller's target. The message is then stored under
        /// target's actor id, handed to accepting handlers, and flagged as unread.
        /// </summary>
        [NoToLuaAttribute]
        void HandelChatPrivateMessageMain(ChatStruct info, bool IsPlayer = false, ChatActorInfo target = null)
        {
            var linkshows = mVisibleChannelLookup;

            var replys = ChatMessageHandlers;

            bool IsOwn = false;
            if (!IsPlayer)
            {
                for (int n = 0; n < RecentChatActorInfoList.Count; n++)
                {
                    target = RecentChatActorInfoList[n];
                    if (target.actorID == info.actorInfo.actorID)
                    {
                        // An existing entry is replaced with the sender info from the new message,
                        // so name and level stay current.
                        RecentChatActorInfoList[n] = info.actorInfo;
                        IsOwn = true;
                        break;

                    }
                }
                if (!IsOwn)
                {
                    target = info.actorInfo;
                    // The size check runs before the add, so the list can hold
                    // MaxRecentPrivateChatActor + 1 entries (12 -> 13; the next new sender evicts
                    // one back to 12, then adds to 13).
                    CheckRecentPrivateChatListSize();
                    RecentChatActorInfoList.Add(target);
                }
                target.newPrivateChat_timeStamp = Time.unscaledTime;
                target.totalPrivateChat_Count++;
            }
            RefList<ChatMessageBase> messageList = null;

            if (!mChatPrivateMessageLookup.TryGetValue(target.actorID, out messageList))
            {
                messageList = new RefList<ChatMessageBase>();
                mChatPrivateMessageLookup.Add(target.actorID, messageList);
            }
            AddPrivateChatBuffer(messageList, info);

            bool IsAcceptByOtherChannel = false;

            for (int i = 0; i < replys.Count; i++)
            {
                var o = replys[i];
                VisiableChatChannel ctx = null;
                var exis = mChatMessageBuffer.TryGetValue(o.CurrentChannel, out ctx);
                if (ctx.AcceptChannels.Contains(info.channelID))
                {
                    o.OnRecvChatMessage(info, o.name);
                    IsAcceptByOtherChannel = true;
                }
            }

            if (GameLogic.GUI.ChatWindow.Instance != null)
            {
                GameLogic.GUI.ChatWindow.Instance.OnRecentChatActorRefresh();
                // The message's own channel is marked when no handler took it.
                if (!IsAcceptByOtherChannel)
                {
                    GameLogic.GUI.ChatWindow.Instance.SetChannelMarker(info.channelID, true);
                }

                // The private tab is marked whenever the window shows another channel.
                if (GameLogic.GUI.ChatWindow.Instance != null && info.channelID != GameLogic.GUI.ChatWindow.Instance.CurrentChannel)
                {
                    GameLogic.GUI.ChatWindow.Instance.SetChannelMarker((int)eChatChannel.ePrivate, true);
                }
            }
            else
            {
                ChannelNewMessage[info.channelID] = true;
            }
        }

        #endregion

        [NoToLuaAttribute]
        public ChatActorInfo AllocChatActorInfo(UInt32 actorID)
        {
            // ChatActorInfo.Create supplies the object; only its id is set here, and callers fill
            // in the rest.
            ChatActorInfo o = ChatActorInfo.Create();
            o.actorID = actorID;
            return o;
        }

        /// <summary>
        /// Drops the oldest message at the cap, keeping first-in-first-out order. Example: cap 50
        /// with 50 stored removes index 0 and appends, leaving 50.
        /// </summary>
        private void AddPrivateChatBuffer(RefList<ChatMessageBase> msglist, ChatMessageBase o)
        {
            if (msglist.Count >= MaxPrivateChatBuf)
            {
                ChatMessageBase oo = msglist[0];

                msglist.RemoveAt(0);

            }
            msglist.Add(o);
        }

        public static bool SetCurrentChatByActorID(uint actorID)
        {
            return Instance._SetCurrentChatByActorID(actorID);
        }

        /// <summary>
        /// These become the recipient of Req_SendPrivateMsg and the default info for a new chat
        /// target, independent of CurrentPrivateChatTarget.
        /// </summary>
        public static void SetPrivateChatActorIdAndName(uint actorId, string actorName)
        {
            Instance.actorId = actorId;
            Instance.actorName = actorName;
        }

        public static void SetCurrentChatExternal(uint actorID, ushort actorlevel, byte icon, byte[] vipinfo, string actorName, int serverID, bool online)
        {
            Instance._SetCurrentChatExternal(actorID, actorlevel, icon, vipinfo, actorName, serverID, online);
        }

        /// <summary>
        /// Needs an open chat window. If the actor is already current, it is reselected; if it is
        /// in the recent list, that entry becomes current; otherwise filledInfo, or a new info
        /// built from actorId and actorName, becomes current and is appended to the recent list.
        /// </summary>
        bool _SetCurrentChatByActorID(uint actorID, ChatActorInfo filledInfo = null)
        {
            if (GameLogic.GUI.ChatWindow.Instance == null)
            {
                return false;
            }

            var win = GameLogic.GUI.ChatWindow.Instance;

            if ((CurrentPrivateChatTarget != null && CurrentPrivateChatTarget.actorID == actorID))
            {
                win.OnRecentChatActorSelected();
                return true;
            }

            for (int i = 0; i < RecentChatActorInfoList.Count; i++)
            {
                if (RecentChatActorInfoList[i].actorID == actorID)
                {
                    CurrentPrivateChatTarget = RecentChatActorInfoList[i];
                    if (GameLogic.GUI.ChatWindow.Instance != null)
                    {
                        GameLogic.GUI.ChatWindow.Instance.OnRecentChatActorSelected();
                    }
                    return true;
                }
            }

            ChatActorInfo info = filledInfo;
            if (info == null)
            {
                info = new ChatActorInfo();
                info.actorName = Instance.actorName;
                info.actorID = Instance.actorId;
            }
            CurrentPrivateChatTarget = info;

            RecentChatActorInfoList.Add(CurrentPrivateChatTarget);

            if (GameLogic.GUI.ChatWindow.Instance != null)
            {
                win.OnRecentChatActorAdd();
            }

            return true;
        }

        /// <summary>
        /// The VIP bytes are copied into a new list, so later changes to the caller's array do not
        /// affect this info.
        /// </summary>
        void _SetCurrentChatExternal(uint actorID, ushort actorlevel, byte icon, byte[] vipinfo, string actorName, int serverID, bool online)
        {
            ChatActorInfo info = AllocChatActorInfo(actorID);
            info.actorID = actorID;
            info.actorlevel = actorlevel;
            info.icon = icon;
            info.actorName = actorName;
            info.serverID = serverID;
            info.vipinfo = new List<byte>(vipinfo);
            info.online = online;
            _SetCurrentChatByActorID(actorID, info);
        }

        /// <summary>
        /// Over the cap, the oldest partner's history is saved, cleared and dropped from memory
        /// before the partner leaves the recent list.
        /// </summary>
        void CheckRecentPrivateChatListSize()
        {

            if (RecentChatActorInfoList.Count > MaxRecentPrivateChatActor)
            {
                ChatActorInfo ai = RecentChatActorInfoList[0];
                RefList<ChatMessageBase> rf = null;
                if (mChatPrivateMessageLookup.TryGetValue(ai.actorID, out rf))
                {
                    WriteLocalChat(ai.actorID);
                    rf.Clear();

                    mChatPrivateMessageLookup.Remove(ai.actorID);
                }

                RecentChatActorInfoList.RemoveAt(0);

            }
        }

        /// <summary>
        /// Retains the new target and releases the old one only when the value changes, then
        /// refreshes the window; code should assign through this property, not the backing field,
        /// to keep the counts balanced.
        /// </summary>
        [NoToLuaAttribute]
        public ChatActorInfo CurrentPrivateChatTarget
        {
            set
            {
                if (mCurrentPrivateChatTarget != value)
                {
                    if (mCurrentPrivateChatTarget != null)
                    {
                        mCurrentPrivateChatTarget.Release();
                    }

                    mCurrentPrivateChatTarget = value;

                    if (mCurrentPrivateChatTarget != null)
                    {
                        mCurrentPrivateChatTarget.Retain();
                    }

                    if (GameLogic.GUI.ChatWindow.Instance != null)
                    {
                        GameLogic.GUI.ChatWindow.Instance.OnRecentChatActorRefresh();
                    }
                }
            }
            get
            {
                return mCurrentPrivateChatTarget;
            }
        }

        /// <summary>
        /// With no current target, it picks the recent partner with the largest
        /// newPrivateChat_timeStamp. Example: stamps [0, 5.2, 3.1] pick index 1, and partners whose
        /// stamp is 0 are never picked. It returns null when there are no partners or no history
        /// for the chosen one.
        /// </summary>
        [NoToLuaAttribute]
        internal RefList<ChatMessageBase> GetPrivateChatMessageList()
        {
            if (CurrentPrivateChatTarget == null)
            {
                if (RecentChatActorInfoList.Count == 0)
                {
                    return null;
                }

                float timerec = 0f;
                for (int i = 0; i < RecentChatActorInfoList.Count; i++)
                {
                    ChatActorInfo info = RecentChatActorInfoList[i];
                    if (timerec < info.newPrivateChat_timeStamp)
                    {
                        timerec = info.newPrivateChat_timeStamp;
                        CurrentPrivateChatTarget = info;
                    }

                }
            }


            RefList<ChatMessageBase> rf = null;
            if (CurrentPrivateChatTarget != null && mChatPrivateMessageLookup.TryGetValue(CurrentPrivateChatTarget.actorID, out rf))
            {
                return rf;
            }

            return null;
        }


        public uint actorId
        {
            get;
            set;
        }

        public string actorName
        {
            get;
            set;
        }

        /// <summary>
        /// 0 means no actor has been clicked since the last reset.
        /// </summary>
        public uint LastClickActorStructID
        {
            get
            {
                if (FocusChatStruct != null)
                {
                    return FocusChatStruct.actorID;
                }
                return 0u;
            }
        }

        /// <summary>
        /// At 50 contacts, making room for a new id removes the entry with the earliest
        /// LastChatTime; an id that is already present never causes a removal.
        /// </summary>
        [NoToLuaAttribute]
        public void CleanOldestLianXiRen(UInt32 aid)
        {
            if (Instance.mLianXiRenList.Count >= 50 && !Instance.mLianXiRenList.ContainsKey(aid))
            {
                DateTime minTimeItem = System.DateTime.Now;
                uint key = 0;
                foreach (var kv in Instance.mLianXiRenList)
                {
                    if (kv.Value.LastChatTime < minTimeItem)
                    {
                        key = kv.Key;
                        minTimeItem = kv.Value.LastChatTime;
                    }
                }

                Instance.mLianXiRenList.Remove(key);
            }
        }

        #region 当前操作聊天对象
        /// <summary>
        /// Backing field for CurrentPrivateChatTarget; writing it directly skips Retain, Release
        /// and the window refresh.
        /// </summary>
        protected ChatActorInfo mCurrentPrivateChatTarget = null;

        [NoToLuaAttribute]
        ChatActorInfo mFocusChatStruct = null;

        /// <summary>
        /// Retains the focused actor and releases the previous one only when the value changes.
        /// </summary>
        [NoToLuaAttribute]
        public ChatActorInfo FocusChatStruct
        {
            get
            {
                return this.mFocusChatStruct;
            }
            set
            {
                if (this.mFocusChatStruct != value)
                {
                    if (this.mFocusChatStruct != null)
                    {
                        this.mFocusChatStruct.Release();
                    }

                    this.mFocusChatStruct = value;

                    if (this.mFocusChatStruct != null)
                    {
                        this.mFocusChatStruct.Retain();
                    }
                }
            }
        }
        #endregion

        #region 私聊功能函数

        /// <summary>
        /// The message goes to Instance.actorId and actorName, and the target only checks that a
        /// chat is selected and becomes chat2. A local copy authored by the player waits in
        /// chat1/chat2 for Recv_9_7Msg, which adds it to history; the copy is stored even when the
        /// send fails.
        /// </summary>
        public static bool Req_SendPrivateMsg(string message, ChatActorInfo specTarget = null, int msgType = (int)SendVoiceType.Common)
        {
            GameLogic.PlayerAvatar playe = GameState.PlayerAvatarControl.PlayerAvatar;
            if (playe == null)
            {
                return false;
            }

            var target = Instance.CurrentPrivateChatTarget;
            if (specTarget != null)
            {
                target = specTarget;
            }

            var player = Instance.playerChatActorInfo;

            if (target == null || Instance.actorId == 0)
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast("请先选择聊天人", 3f);
                return false;
            }

            if (player == null)
            {
                player = new ChatActorInfo();
                player.actorID = (uint)playe.attribute.id;
                player.actorName = playe.attribute.name;
                player.serverID = playe.attribute.serverid;
                player.vipinfo = new List<byte>();
                player.vipinfo.Add(System.Convert.ToByte(playe.attribute.vipActive));
                player.vipinfo.Add(System.Convert.ToByte(playe.attribute.qqVIP));

                Instance.playerChatActorInfo = player;
            }

            // Level, icon, job and VIP bytes are refreshed on every send so the local copy shows
            // current values.
            player.actorlevel = (UInt16)playe.attribute.level;
            player.icon = (byte)playe.attribute.icon;
            player.Job = (byte)playe.attribute.job;
            player.vipinfo = new List<byte>();
            player.vipinfo.Add(System.Convert.ToByte(playe.attribute.vipActive));
            player.vipinfo.Add(System.Convert.ToByte(playe.attribute.qqVIP));


            bool ret = _Req_SendPrivateMsg(Instance.actorId, Instance.actorName, message, msgType);
            Instance._OnPrivateSendEvent(ret, Instance.actorId, Instance.actorName, message);


            ChatStruct info = CreatePrivateChatStruct();
            info.msg = message;
            info.receiveTime = System.DateTime.Now;
            info.actorInfo = player;
            info.channelID = (int)eChatChannel.ePrivate;
            chat1 = info;
            chat2 = target;
            return ret;
        }

        /// <summary>
        /// 获取 屏蔽私聊的状态
        /// </summary>
        /// <returns></returns>
        public bool GetShieldPrivateChat()
        {
            UserLocalSetting localSetting = new UserLocalSetting(GameState.PlayerAvatarControl.PlayerAvatar.attribute.id.ToString());
            string vaule = localSetting.Get("ShieldPrivateChat");

            if (string.IsNullOrEmpty(vaule))
            {
                return false;
            }
            else
            {
                return System.Convert.ToBoolean(vaule);
            }
        }

        /// <summary>
        /// 更改屏蔽私聊的状态
        /// </summary>
        /// <param name="isShieldPrivateChat"></param>
        public void SetShieldPrivateChat(bool isShieldPrivateChat)
        {
            UserLocalSetting localSetting = new UserLocalSetting(GameState.PlayerAvatarControl.PlayerAvatar.attribute.id.ToString());
            localSetting.Set("ShieldPrivateChat", System.Convert.ToString(isShieldPrivateChat));
            localSetting.SaveChange();
            _isShieldPrivateChat = isShieldPrivateChat;
        }

        /// <summary>
        /// 接受私聊消息
        /// </summary>
        /// <param name="np"></param>
        [NoToLuaAttribute]
        protected static void Recv_PrivateMsg(NetPacket np)
        {
            if (Instance == null)
            {
                return;
            }

            if (_isShieldPrivateChat == null)
            {
                _isShieldPrivateChat = Instance.GetShieldPrivateChat();
            }

            // Blocked messages are dropped before the packet is read.
            if (_isShieldPrivateChat.Value)
            {
                return;
            }

            if (GameState.PlayerAvatarControl.PlayerAvatar == null)
            {
                return;
            }

            // Steps run in order: parse, decode emotes, mark as private, update the contact list
            // and notice, store in history, then tell Lua.
            ChatStruct info = CreatePrivateChatStruct();

            Protocol_3_recv(np, info);

            info.receiveTime = System.DateTime.Now;
            info.msg = DecodeEmot(info.msg);
            info.channelID = (int)eChatChannel.ePrivate;

            AddNewReceiver(info);

            Instance.HandelChatPrivateMessage(info);

            Instance._OnPriveateReceEvent(true, info.actorInfo.actorID, info.actorInfo.actorName, info.msg, info.actorInfo.icon, (int)info.actorInfo.Job, info.actorInfo.actorlevel, info.actorInfo.serverID);
        }

        /// <summary>
        /// Builds a fresh contact stamped with the current time and replaces any existing entry for
        /// the sender. With a window open, the sender gets a red point and a notice unless they are
        /// the current chat actor and the window is showing; with no window, the entry is marked
        /// unread and the notice is always shown.
        /// </summary>
        public static void AddNewReceiver(ChatStruct info)
        {
            uint actorid = info.actorInfo.actorID;
            LianXiRenItem item = new LianXiRenItem()
            {
                ActorId = actorid,
                Job = Convert.ToByte(info.actorInfo.Job),
                LastChatTime = System.DateTime.Now,
                Level = info.actorInfo.actorlevel,
                Name = info.actorInfo.actorName,
                Icon = info.actorInfo.icon,
            };

            Instance.CleanOldestLianXiRen(actorid);

            Instance.mLianXiRenList[actorid] = item;

            if (GameLogic.GUI.ChatWindow.Instance != null)
            {
                GameLogic.GUI.ChatWindow.Instance.LianXiRenAddRedPoint(actorid, null);
                if ((actorid != Instance.actorId) || Framework.ChatInterface.chatwinIsHide) //聊天界面未打开
                {
                    Instance._ShowXiaoXiTongZhi2(true, item.ActorId, item.Name, item.Icon, item.Job, (UInt16)item.Level);
                }
            }
            else
            {
                Instance.mLianXiRenList[actorid].HasUnReadMsg = true;
                Instance._ShowXiaoXiTongZhi2(true, item.ActorId, item.Name, item.Icon, item.Job, (UInt16)item.Level);
            }
        }

        /// <summary>
        /// Shows the notice for the first contact that has an unread message, or for the first
        /// contact of all while the window is hidden, and stops there; with no such contact it
        /// hides the notice.
        /// </summary>
        public void RefreshTongZhi()
        {
            foreach (var kv in Instance.mLianXiRenList)
            {
                if(kv.Value.HasUnReadMsg||chatwinIsHide)
                {
                    Instance._ShowXiaoXiTongZhi2(true, kv.Value.ActorId, kv.Value.Name, kv.Value.Icon, kv.Value.Job, (UInt16)kv.Value.Level);
                    return;
                }
            }

            Instance._HideXiapXiTongZhi2();
        }

        /// <summary>
        /// A positive target id confirms the pending private send: the author name becomes the
        /// player's entity name and the message goes into history as the player's own. Otherwise
        /// the pending pair stays until the next reply.
        /// </summary>
        protected static void Recv_9_7Msg(NetPacket np)
        {
            var errorCode = np.ReadByte();

            var targetId = np.ReadInt();

            if (targetId > 0 && chat1 != null && chat2 != null)
            {
                chat1.actorInfo.actorName = GameState.PlayerAvatarControl.PlayerAvatar.EntityName;
                Instance.HandelChatPrivateMessage(chat1, true, chat2);
                chat2 = null;
                chat1 = null;
            }
        }

        /// <summary>
        /// Private sends share the cooldown of the eChatChannel.ePrivate channel through
        /// _ChannelCheck.
        /// </summary>
        static bool _Req_SendPrivateMsg(uint actorID, string actorName, string message, int msgType = (int)SendVoiceType.Common)
        {
            if (GameState.PlayerAvatarControl.PlayerAvatar == null)
            {
                return false;
            }

            if (String.IsNullOrEmpty(message))
            {
                return false;
            }

            var channelID = (int)eChatChannel.ePrivate;
            if (!Instance._ChannelCheck(message, channelID))
            {
                return false;
            }

            Instance.mChannelCD[channelID] = UnityEngine.Time.time;
            Protocol_9.Protocol_2_send(actorID, actorName, Convert.ToByte(msgType), message);
            return true;
        }
        #endregion

        #region Utilize

        /// <summary>
        /// True when the position bits include the chat window flag; HandleSystemMessage buffers
        /// only those messages.
        /// </summary>
        public static bool IsShowPosChat(int show_pos)
        {
            return (show_pos & (byte)SystemMessageType.eChatWindow) != 0;
        }

        #endregion

        #region 播放声音

        /// <summary>
        /// If any voice is playing, the call only stops it, so a second tap stops playback.
        /// Otherwise a cached file is played, or is downloaded to that path when missing. fileId is
        /// checked to resolve inside the voice folder before any file access.
        /// </summary>
        public void PlayVoice(string fileId, int actorId)
        {
            if (string.IsNullOrEmpty(voiceDownloadFilePaths))
            {
                var uh = new WriteUserDataHelper(GameState.PlayerAvatarControl.PlayerAvatar.attribute.id.ToString(), string.Empty, VoiceManager._dirType);
                voiceDownloadFilePaths = uh.StorePath;
            }

            if (GVoiceCompoment.IsPlaying)
            {
                GVoiceCompoment.StopPlay();
                return;
            }

            string filePath = System.IO.Path.Combine(voiceDownloadFilePaths, fileId);
            if (!IsPathInFolder(voiceDownloadFilePaths, filePath))
            {
                return;
            }
            if (System.IO.File.Exists(filePath))
            {
                GVoiceCompoment.StartPlay(filePath);
            }
            else
            {
                GVoiceCompoment.StartDownload(fileId, filePath);
            }

            // Stops the SoundManager voice source so it does not play over the voice clip.
            AudioSource voiceSound = SoundManager.Instance.GetVoiceSound();
            if (voiceSound.isPlaying)
            {
                voiceSound.Stop();
            }
        }

        /// <summary>
        /// Both paths go through GetFullPath and the root gets one trailing separator. Example:
        /// folder "/d/v" with fileId "../x" resolves to "/d/x", which does not start with "/d/v/",
        /// so the result is false; the separator also rejects a sibling "/d/v2". An empty folder
        /// means the current directory.
        /// </summary>
        private static bool IsPathInFolder(string folder, string path)
        {
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// Downloads the file, saves it to filePath, converts it from WAV to an AudioClip and plays
        /// it once on the voice source.
        /// </summary>
        IEnumerator PlayVoiceCo(string downUrl, string filePath)
        {
            WWW w = new WWW(downUrl);
            yield return w;
            byte[] buff = w.bytes;
            System.IO.File.WriteAllBytes(filePath, buff);
            AudioClip cp = WavUtility.ToAudioClip(filePath);
            SoundManager.Instance.GetVoiceSound().PlayOneShot(cp);


            yield return null;
        }

        #endregion

        #region 录入语音

        /// <summary>
        /// A successful start resets the countdown to the full budget; a failure shows the error as
        /// a toast.
        /// </summary>
        public bool StartRecord()
        {
            string error;
            if (GVoiceCompoment.StartRecord(out error))
            {
                Recording = true;
                RecordSec = MaxRecordSec;
                return true;
            }

            VELNOZO.VELNOZOManager.Instance.ShowToast(error, 3f);
            return false;
        }

        /// <summary>
        /// Returns the recorded length rounded up, or -1 if not recording or if stopping failed.
        /// Example: stopped after 3.2 s, RecordSec is 16.8 and CeilToInt(20 - 16.8) = 4.
        /// </summary>
        public int EndRecord()
        {
            if (!Recording)
            {
                return -1;
            }
            Recording = false;

            string error;
            if (GVoiceCompoment.StopRecord(out error))
            {
                var len = Mathf.CeilToInt(MaxRecordSec - RecordSec);
                return len;
            }
            VELNOZO.VELNOZOManager.Instance.ShowToast(error, 3f);
            return -1;
        }

        /// <summary>
        /// 存下来（要翻译，私聊信息）
        /// </summary>
        /// <param name="info"></param>
        public void StartVoiceHand(int len, bool isPublic, int channel, ChatActorInfo info = null)
        {
            GVoiceCompoment.StartHand(len, isPublic, channel, info);
        }

        /// <summary>
        /// Discards its argument, so the DBG calls have no effect.
        /// </summary>
        static void DBG(string str)
        {
        }

        /// <summary>
        /// Strips NUL characters, rejects an empty result with a toast, then prefixes a voice tag.
        /// Example: len 4, id "abc", text "hi" gives "&lt;v_o_i_c_e len=4 id=abc /&gt;hi". Public
        /// sends go through _ChannelCheck, so the tag counts toward MaxInput; private sends use
        /// info as the target.
        /// </summary>
        static void GVoiceTranslatorCompleteHandler(string fileId, string result, int len, bool isPublic, int channel, ChatActorInfo info)
        {
            DBG("成功进入GVoiceTranslatorCompleteHandler");
            var newresult = result.Replace("\0", string.Empty);

            if (string.IsNullOrEmpty(newresult))
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast("没有识别到结果", 3f);
                return;
            }

            string content = string.Format("<v_o_i_c_e len={0} id={1} />{2}", len, fileId, newresult);

            if (isPublic)
            {
                DBG("进入PUBLIC");
                Req_SendPublicMsg(channel, content, msgType: (int)SendVoiceType.FromVoice);
            }
            else
            {
                DBG("进入Private");
                Req_SendPrivateMsg(content, info, (int)SendVoiceType.FromVoice);
            }
        }

        #endregion

        #region 静音播放
        /// <summary>
        /// 是否只允许在wifi下播放消息
        /// </summary>
        public static bool IsOnlyPalyInWifi = false;

        /// <summary>
        /// 黑名单
        /// </summary>
        public static uint[] BlackList;

        /// <summary>
        /// Replaces the array that Recv_PublicChatMsg checks; null turns blacklist filtering off.
        /// </summary>
        public static void RefreshBlackList(uint[] blackList)
        {
            BlackList = blackList;
        }

        /// <summary>
        /// 自动播放
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="settings"></param>
        /// <param name="isOnlyPlayInWifi"></param>
        public static void InitAutoPlaySetting(int[] channels, int[] settings, int isOnlyPlayInWifi)
        {
            // Rebuilding the pools drops any queued voices; channels and settings are parallel
            // arrays read by the same index.
            AutoPlaySetting.Clear();
            VoiceAutoPlayPool.Clear();
            for (int i = 0; i < channels.Length; i++)
            {
                AutoPlaySetting[channels[i]] = settings[i] == 1;
                VoiceAutoPlayPool[channels[i]] = new List<string>();
            }
            IsOnlyPalyInWifi = isOnlyPlayInWifi == 1;
            SoundManager.Instance.GetVoiceSound().Stop();
        }

        /// <summary>
        /// Takes one file id from the first non-empty queue in the order private, fans, guild,
        /// team, country and plays it. Once any pool exists, all five channels must be keys, or the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        bool AutoPlayOne()
        {
            string key = string.Empty;

            if (VoiceAutoPlayPool.Count == 0)
            {
                return false;
            }

            if (VoiceAutoPlayPool[(int)eChatChannel.ePrivate].Count > 0)
            {
                key = VoiceAutoPlayPool[(int)eChatChannel.ePrivate][0];
                VoiceAutoPlayPool[(int)eChatChannel.ePrivate].RemoveAt(0);
            }
            else if (VoiceAutoPlayPool[(int)eChatChannel.eFans].Count > 0)
            {
                key = VoiceAutoPlayPool[(int)eChatChannel.eFans][0];
                VoiceAutoPlayPool[(int)eChatChannel.eFans].RemoveAt(0);
            }
            else if (VoiceAutoPlayPool[(int)eChatChannel.eGuild].Count > 0)
            {
                key = VoiceAutoPlayPool[(int)eChatChannel.eGuild][0];
                VoiceAutoPlayPool[(int)eChatChannel.eGuild].RemoveAt(0);
            }
            else if (VoiceAutoPlayPool[(int)eChatChannel.eTeam].Count > 0)
            {
                key = VoiceAutoPlayPool[(int)eChatChannel.eTeam][0];
                VoiceAutoPlayPool[(int)eChatChannel.eTeam].RemoveAt(0);
            }
            else if (VoiceAutoPlayPool[(int)eChatChannel.eCountry].Count > 0)
            {
                key = VoiceAutoPlayPool[(int)eChatChannel.eCountry][0];
                VoiceAutoPlayPool[(int)eChatChannel.eCountry].RemoveAt(0);
            }

            if (!string.IsNullOrEmpty(key))
            {
                int actorId = GameState.PlayerAvatarControl.PlayerAvatar.attribute.id;
                PlayVoice(key, actorId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否只接受wifi下的消息
        /// </summary>
        /// <param name="onlyWifi"></param>
        public static void ChangeOnlyWifi(int onlyWifi)
        {
            IsOnlyPalyInWifi = onlyWifi == 1;
        }
        /// <summary>
        /// 当前频道是否自动播放
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="setting"></param>
        public static void ChangeAutoPlaySetting(int channel, int setting)
        {
            // The assignment stores setting == 1; turning a channel off also clears its queued
            // voices. The channel must already be in VoiceAutoPlayPool.
            if (!(AutoPlaySetting[channel] = setting == 1))
            {
                VoiceAutoPlayPool[channel].Clear();
            }
        }
        #endregion

        /// <summary>
        /// 聊天窗口最下方频道设置按按钮设置
        /// </summary>
        /// <param name="shows"></param>
        public static void InitButtomChanelSetDic(int[] channelids, int[] shows)
        {
            // Parallel arrays read by the same index; a show value of 1 means visible.
            ButtomChanelSetDic.Clear();
            for (int i = 0; i < channelids.Length; i++)
            {
                ButtomChanelSetDic[channelids[i]] = new ButtomChatPannelSetting()
                {
                    ChannelIndex = channelids[i],
                    IsShow = shows[i] == 1
                };
            }
        }

        #region

        /// <summary>
        /// Reset to -1 in LeaveGameState.
        /// </summary>
        public static int LastChannel = -1;
        /// <summary>
        /// Nothing stops the countdown at zero, so recording past MaxRecordSec makes EndRecord
        /// report more than the budget.
        /// </summary>
        void Update()
        {
            if (Recording)
            {
                RecordSec -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Checks once a second; a new voice starts only when nothing is playing.
        /// </summary>
        IEnumerator StartPlay()
        {
            #region 消息播放
            while (true)
            {
                if (!GVoiceCompoment.IsPlaying)
                {
                    AutoPlayOne();
                }
                yield return Yielders.GetWaitForSeconds(1);
            }
            #endregion
        }

        #endregion

        #region 表情解析

        /// <summary>
        /// Scratch builders shared by DecodeEmot and MakeChatString, so calls to them must not
        /// interleave.
        /// </summary>
        protected static StringBuilder s_ShortCutBuilder = new StringBuilder();

        protected static readonly StringBuilder s_TextBuilder = new StringBuilder();

        public static int MaxCacheActorInfo = 32;

        public static int MaxRecentPrivateChatActor = 12;

        /// <summary>
        /// Replaces '#' followed by one to three digits with the emote's rich text. Example:
        /// "hi#12x" keeps "hi", looks up "12", then keeps "x"; "#1234" uses only "123". Unknown
        /// codes stay as written and do not count. After ChatSettings.MaxEmot emotes, further '#'
        /// codes are left as is.
        /// </summary>
        public static string DecodeEmot(string outputText)
        {
            const int SHORT_CUT_SIZE = 4;

            s_TextBuilder.Length = 0;
            s_ShortCutBuilder.Length = 0;

            int mLatestJumpSite = 0;

            int emot_count = 0;

            for (int i = 0; i < outputText.Length; ++i)
            {
                var c = outputText[i];

                if (c != '#')
                {
                    continue;
                }

                //not allow any emoj
                if (emot_count >= ChatSettings.MaxEmot)
                {
                    continue;
                }

                //is the last one
                if (i + 1 >= outputText.Length)
                {
                    continue;
                }

                var d = outputText[i + 1];
                if (Char.IsDigit(d))
                {
                    s_ShortCutBuilder.Append(d);
                }
                else
                {
                    continue;
                }

                // SHORT_CUT_SIZE counts the '#', so j stops at 4 and at most three digits are
                // read.
                int j = 2;
                for (; j < SHORT_CUT_SIZE; ++j)
                {
                    if (i + j >= outputText.Length)
                    {
                        break;
                    }
                    d = outputText[i + j];
                    if (Char.IsDigit(d))
                    {
                        s_ShortCutBuilder.Append(d);
                    }
                    else
                    {
                        break;
                    }
                }
                // Copies the plain text since the last code, then jumps i past the digits; the
                // loop's ++i lands on the first character after them.
                s_TextBuilder.Append(outputText.Substring(mLatestJumpSite, i - mLatestJumpSite));
                mLatestJumpSite = i + j;
                i = mLatestJumpSite - 1;
                //grep shortcut
                var shortCut = s_ShortCutBuilder.ToString();

                SpriteAnimationLookupData sad =
                    UnityCommon.Singleton<SpriteConfig>.Instance().LookupSpriteAnimation(shortCut);
                if (sad != null)
                {
                    s_TextBuilder.Append(string.Format(sad.richtext_fmt, shortCut));
                    emot_count++;
                }
                else
                {                    
                    s_TextBuilder.Append("#");
                    s_TextBuilder.Append(shortCut);
                }

                s_ShortCutBuilder.Length = 0;
            }

            s_TextBuilder.Append(outputText.Substring(mLatestJumpSite, outputText.Length - mLatestJumpSite));
            return s_TextBuilder.ToString();
        }

        /// <summary>
        /// Swaps every '&lt;' and '&gt;' for the full-width '＜' and '＞', so typed text cannot form
        /// markup tags. Example: "a&lt;b&gt;" becomes "a＜b＞".
        /// </summary>
        public static string MakeChatString(string outputText)
        {
            s_TextBuilder.Length = 0;
            s_ShortCutBuilder.Length = 0;

            int mLatestJumpSite = 0;

            for (int i = 0; i < outputText.Length; ++i)
            {
                var c = outputText[i];

                switch (c)
                {
                    case '>':
                        s_TextBuilder.Append(outputText.Substring(mLatestJumpSite, i - mLatestJumpSite));

                        s_TextBuilder.Append('＞');
                        mLatestJumpSite = i + 1;
                        break;
                    case '<':
                        s_TextBuilder.Append(outputText.Substring(mLatestJumpSite, i - mLatestJumpSite));

                        s_TextBuilder.Append('＜');
                        mLatestJumpSite = i + 1;
                        break;
                }
            }

            s_TextBuilder.Append(outputText.Substring(mLatestJumpSite, outputText.Length - mLatestJumpSite));

            return s_TextBuilder.ToString();
        }
        #endregion
    }
}
