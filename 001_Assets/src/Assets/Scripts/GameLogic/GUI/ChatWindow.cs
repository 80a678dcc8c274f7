/*
 * Runs a Unity chat window with channel tabs, a text input, a contact list for private chat, a
 * broadcast box and press-and-hold voice recording. Awake reads each tab button's "Marker" and
 * "DisImage" children, then applies the channel that ChatHandler reports. OnEnable redraws the
 * new-message markers from ChatInterface.Instance.ChannelNewMessage. Channel switches go through
 * SetCurrentChannelMain, which updates ChatHandler, ChatInterface, the tab buttons and the
 * attached Lua window script in that order. Item links, emotes and locations put short display
 * text in the input and register the markup to send in mCurrentTextReplace, which DOSend expands.
 * Contact data lives in ChatInterface.Instance.mLianXiRenList, and the grid children under
 * LianXiRenGirdLayout are matched to it by the text of their "actorId" child.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using Framework;
using System;
using System.Text;
using System.Text.RegularExpressions;
using VELNOZO;
using Lua;
using UIMotion;

namespace GameLogic.GUI
{
    public class ChatWindow : MonoBehaviour
    {
        /// <summary>
        /// Supplies the current channel and performs every send. Awake reads it before anything
        /// else, so it must be assigned before the object wakes.
        /// </summary>
        [LuaInterface.NoToLua]
        public Framework.ChatMessageHandler ChatHandler;

        public UnityEngine.UI.InputField InputField;
        /// <summary>
        /// Indexed by the values in ButtonMap, which run from 0 to 6, so the list needs at least
        /// seven buttons.
        /// </summary>
        public List<UnityEngine.UI.Button> ButtonList = new List<UnityEngine.UI.Button>();

        /// <summary>
        /// Maps a display token typed or inserted into the input, such as "[name]", to the markup
        /// that is sent in its place. SetReplaceText, OnZhuangBeiItemClick, EmotClick and
        /// SendLocation fill it, and DOSend applies it.
        /// </summary>
        [AdvancedInspector.Inspect]
        protected Dictionary<string, string> mCurrentTextReplace = new Dictionary<string, string>();

        [AdvancedInspector.Inspect]
        protected Dictionary<int, Dictionary<string, string>> mChannelTextReplace = new Dictionary<int, Dictionary<string, string>>();

        /// <summary>
        /// DOSend reads this flag and ClearReplaceTextAfterSendOK only after ChatHandler reports
        /// that the send succeeded.
        /// </summary>
        public bool ClearInputAfterSendOK = true;
        public bool ClearReplaceTextAfterSendOK = true;

        public GameObject TitleNameRoot;
        public GameObject InputObj;
        public GameObject ZhuangBeiLieBiao;
        public GameObject BiaoQing;
        public GameObject BtnLianXiRen;
        public GameObject PannelLianXiRen;
        public UnityEngine.UI.Text TitleNameText;
        public Lua.VELNOZOWindowLua winlua;

        /// <summary>
        /// Filled in Awake only for buttons that have a "Marker" child, so every lookup first
        /// checks ContainsKey. Add throws if one button has two "Marker" children.
        /// </summary>
        private Dictionary<Framework.eChatChannel, UnityEngine.UI.Image> NewMessageMarkerList = new Dictionary<Framework.eChatChannel, UnityEngine.UI.Image>();
        /// <summary>
        /// Holds each tab's "DisImage" child, which is shown while that tab is the selected one.
        /// SetSelectBtn indexes it without a check, so every button in ButtonMap needs a "DisImage"
        /// child.
        /// </summary>
        private Dictionary<Framework.eChatChannel, UnityEngine.UI.Image> HLList = new Dictionary<Framework.eChatChannel, UnityEngine.UI.Image>();

        private UnityEngine.UI.Text inputFieldTextComponent;

        private Transform more;

        public GameObject LianXiRenGirdLayout;

        /// <summary>
        /// Maps a channel to its tab's position in ButtonList. Awake and DORefresh walk channels in
        /// the order of this map.
        /// </summary>
        private Dictionary<Framework.eChatChannel, int> ButtonMap = new Dictionary<Framework.eChatChannel, int>
        {
            {Framework.eChatChannel.eWorld, 0},
            {Framework.eChatChannel.eMap, 1},
            {Framework.eChatChannel.eGuild, 2},
            {Framework.eChatChannel.eTeam, 3},
            {Framework.eChatChannel.ePrivate, 4},
			{Framework.eChatChannel.eSystem, 5},
			{Framework.eChatChannel.eAll, 6}
        };

        /// <summary>
        /// Keyed by channel number. SetInputableChannel changes only keys already listed here.
        /// </summary>
        private Dictionary<int, bool> ChannelInputEnable = new Dictionary<int, bool>
        {
			{6, true},
			{3, true},
			{2, true},
			{4, true},
			{0, false},
			{100, false},
			{1, true}
        };

        /// <summary>
        /// Set in Awake. _OnLianXiRenItemClick sets it again if it has become null.
        /// </summary>
        [LuaInterface.NoToLua]
        public static ChatWindow Instance;

        [LuaInterface.NoToLua]
        public static bool HasInstance;


        protected EnhancedScrollerLua dataScroller;

        public ChatWindowActorListDelegate RecentChatActorList;

        public RectTransform ScrollContent;

        public UnityEngine.UI.Button NewMessage;
        public UnityEngine.UI.Text NewMessageText;

        #region 动画

        private UIMotion.TweenUITransition tweenUITransition;

        #endregion

        public delegate void OnChannelSendError(Int32 id);

        /// <summary>
        /// Matches '#', an optional decimal number with an optional percent sign, then '&gt;'.
        /// Examples are "#12&gt;" and "#0.5%&gt;".
        /// </summary>
        protected static readonly Regex s_EmotRegex = new Regex(@"#(\d*\.?\d+%?)>", RegexOptions.Singleline);
        /// <summary>
        /// Static, so all windows share one builder. GetEmotText empties it by setting Length to 0
        /// before each use.
        /// </summary>
        protected static readonly StringBuilder s_TextBuilder = new StringBuilder();

        #region MonoBehaviour functions

        /// <summary>
        /// Reads straight through to ChatHandler; this class keeps no copy of the channel.
        /// </summary>
        public Int32 CurrentChannel
        {
            get
            {
                return ChatHandler.CurrentChannel;
            }
        }

        private void Awake()
        {
            Instance = this;
            HasInstance = true;
            winlua = this.GetComponent<Lua.VELNOZOWindowLua>();
            dataScroller = this.GetComponentInChildren<EnhancedScrollerLua>();
            
            foreach (var kvp in ButtonMap)
            {
                Int32 index = kvp.Value;
                // Relies on ButtonList already holding a button at every index in ButtonMap.
                Transform button = ButtonList[index].transform;
                for (int i = 0; i < button.childCount; i++)
                {
                    Transform child = button.GetChild(i);
                    if (child.name == "Marker")
                    {
                        UnityEngine.UI.Image markerimage = child.GetComponent<UnityEngine.UI.Image>();
                        NewMessageMarkerList.Add(kvp.Key, markerimage);
                    }
                    if (child.name == "DisImage")
                    {
                        UnityEngine.UI.Image markerimage = child.GetComponent<UnityEngine.UI.Image>();
                        HLList.Add(kvp.Key, markerimage);
                    }
                }
            }

            // Passes false so Lua's OnChannelChanged is not called during setup.
            _SetCurrentChannel(ChatHandler.CurrentChannel, false);

            // DORefresh returns at once while ChatInterface.Instance is null, so the markers then
            // stay as they are in the scene.
            DORefresh();

            // Needs a child named "Text" under the input field, or this line throws.
            inputFieldTextComponent = InputField.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();

            more = this.transform.Find("Content/More");

            // The speak button starts recording on press and stops and sends on release.
            TouchEvent btnSpeakerEvent = BtnSpeak.AddComponent<TouchEvent>();
            btnSpeakerEvent.OnPressUp = OnSpeakerPressUp;
            btnSpeakerEvent.OnPressDown = OnSpeakerPressDown;


            #region 动画

            tweenUITransition = this.GetComponent<UIMotion.TweenUITransition>();

            #endregion
        }

        /// <summary>
        /// Marks the viewed channel as read first, so its own marker is hidden. Each other marker
        /// is then shown from ChannelNewMessage, indexed by the channel's integer value. It also
        /// reloads the recent-contact list when the current channel number is 4.
        /// </summary>
        private void DORefresh()
        {
            if (ChatInterface.Instance == null)
            {
                return;
            }

            var newmessages = ChatInterface.Instance.ChannelNewMessage;
            int chl = ChatHandler.CurrentChannel;
            newmessages[chl] = false;
            
            foreach (var kvp in ButtonMap)
            {
                if (NewMessageMarkerList.ContainsKey(kvp.Key))
                {
                    bool flag = newmessages[(Int32)kvp.Key];
                    NewMessageMarkerList[kvp.Key].gameObject.SetActive(flag);

                }
            }

            if (chl == 4)
            {
                OnRecentChatActorRefresh();
            }
        }

        private void OnEnable()
        {
            DORefresh();
        }

        private void OnDestroy()
        {
        }

        #endregion

        #region Channels

        /// <summary>
        /// With show true the tab is clickable and its DisImage is hidden. With show false the tab
        /// is disabled and its DisImage is shown, which is how the selected tab is drawn. Channels
        /// that are not in ButtonMap are ignored.
        /// </summary>
        private void SetSelectBtn(Framework.eChatChannel channel, bool show)
        {
            if (ButtonMap.ContainsKey(channel))
            {
                Int32 index = ButtonMap[channel];
                ButtonList[index].interactable = show;

                HLList[channel].gameObject.SetActive(!show);
            }
        }

        /// <summary>
        /// Enables every tab, then disables the chosen one. A channel that is not in ButtonMap
        /// leaves all tabs enabled. Lua is told the new channel and whether the input field is
        /// interactable.
        /// </summary>
        private void _SetCurrentChannel(Int32 channel, Boolean calllua)
        {
            foreach (var kvp in ButtonMap)
            {
                SetSelectBtn(kvp.Key, true);
            }
            SetSelectBtn((Framework.eChatChannel)channel, false);


            // Unity's bool conversion makes this false when winlua is missing or destroyed, so the
            // Lua call is skipped.
            if (calllua && winlua)
            {
                winlua.Call("OnChannelChanged", channel, InputField.interactable);
            }
        }

        /// <summary>
        /// Not forced, so choosing the channel already shown does nothing.
        /// </summary>
        public void SetCurrentChannel(Int32 channel)      //框框切换
        {
            SetCurrentChannelMain(channel, false);
        }

        public void SetCurrentChannelMain(Int32 channel, Boolean isForce = false)     //真正切换聊天频道
        {
            // These two resets happen even when the method returns early for an unchanged channel.
            ChatSimpleMessageHandler.IsNotAppendChatBox = false;
            NewMessage.gameObject.SetActive(false);

            if (ChatHandler.CurrentChannel == channel && !isForce)
            {
                return;
            }
            // Any channel switch returns from the voice panel to the text input panel.
            OnInputSpeakerClick();

            Framework.ChatInterface.LastChannel = channel;

            VELNOZO.VELNOZOChatBoxList._preChatStruct = null;         //当hyperLink来回切换的时候，不会新生成hyperLink，所以会复制上一个，使用lua初始化完后消除记录
            // Only the private channel shows the contact button and panel. Other channels hide
            // them and reset ChatInterface's actorId to 0, which clears the selected contact.
            if (channel == (int)Framework.eChatChannel.ePrivate)
            {
                BtnLianXiRen.SetActive(true);
                PannelLianXiRen.SetActive(true);

                winlua.Call<Boolean>("SetIsShowTongZhiIcon", false);
            }
            else
            {
                BtnLianXiRen.SetActive(false);
                PannelLianXiRen.SetActive(false);
                ChatInterface.Instance.actorId = 0;

                winlua.Call<Boolean>("SetIsShowTongZhiIcon", false);
            }
            // The handler switches first; after that the tab states and Lua's OnChannelChanged are
            // updated.
            ChatHandler.SetCurrentChannel(channel);

            _SetCurrentChannel(channel, true);

            Framework.eChatChannel chl = (Framework.eChatChannel)channel;
            // Clears the new-message marker and its flag for the channel just opened. A channel
            // with no marker keeps its flag.
            if (NewMessageMarkerList.ContainsKey(chl))
            {
                var newmessages = ChatInterface.Instance.ChannelNewMessage;
                NewMessageMarkerList[chl].gameObject.SetActive(false);
                newmessages[channel] = false;
            }
        }

        /// <summary>
        /// 打开传聆（私信）界面
        /// </summary>
        /// <param name="actorid"></param>
        public void OpenPrivateChannelWidthActorId(string actorid, string actorName)
        {
            // Forced, so the private view refreshes even when it is already open. Convert.ToUInt32
            // throws FormatException if actorid is not a whole number.
            SetCurrentChannelMain((int)Framework.eChatChannel.ePrivate, true);


            _SetCurrentPrivateActor(Convert.ToUInt32(actorid), actorName);
            Framework.ChatInterface.Instance.actorId = Convert.ToUInt32(actorid);
        }

        #endregion

        #region 对外接口

        /// <summary>
        /// Changes only the marker image. ChannelNewMessage is not touched, so DORefresh may later
        /// redraw the marker differently.
        /// </summary>
        public void SetChannelMarker(Int32 index, Boolean flag)
        {
            Framework.eChatChannel chl = (Framework.eChatChannel)index;
            if (NewMessageMarkerList.ContainsKey(chl))
            {
                NewMessageMarkerList[chl].gameObject.SetActive(flag);
            }
        }

        /// <summary>
        /// index is used both as a channel number and as a ButtonList position. It fires the tab's
        /// onClick listeners as a real click would, and does nothing when that channel is already
        /// current.
        /// </summary>
        public void CurrentChannelVirtualClick(Int32 index)
        {
            if (ChatHandler.CurrentChannel == index)
            {
                return;
            }
            ButtonList[index].onClick.Invoke();
        }

        /// <summary>
        /// Channel numbers that are not already keys in ChannelInputEnable are ignored.
        /// </summary>
        public void SetInputableChannel(Int32 index, Boolean flag, String message)
        {
            if (ChannelInputEnable.ContainsKey(index))
            {
                ChannelInputEnable[index] = flag;
            }
        }

        /// <summary>
        /// Sends the input text after expanding the tokens in mCurrentTextReplace. It does nothing
        /// for empty input, a non-interactable field, or more than 50 characters.
        /// </summary>
        public void DOSend()                                         //发送文本
        {
            if (String.IsNullOrEmpty(this.InputField.text))
            {
                return;
            }
            if (!InputField.interactable)
            {
                GameObject.Destroy(null);

                return;
            }
            // The limit counts characters in the raw input before any token is expanded into
            // markup.
            if (this.InputField.text.Length > 50)
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast("输入文本超出字数限制，最多可输入50个汉字", 3);
                return;
            }


            String text = this.InputField.text;
            // Tokens are replaced in the text as returned by MakeChatString, not in the raw input.
            text = ChatInterface.MakeChatString(text);
            foreach (KeyValuePair<String, String> kvp in this.mCurrentTextReplace)
            {
                // Each pass replaces the first occurrence of the key. Keys containing "emot" (any
                // case) loop until none remain, while other keys are replaced once. For example,
                // input "[A] [A]" with key "[A]" expands only the first "[A]".
                while (true)
                {
                    Int32 index = text.IndexOf(kvp.Key);
                    if (index < 0)
                    {
                        break;
                    }
                    text = text.Remove(index, kvp.Key.Length);
                    text = text.Insert(index, kvp.Value);

                    if (kvp.Key.IndexOf("emot", StringComparison.OrdinalIgnoreCase) < 0)
                    {
                        break;
                    }
                }
            }

            // The voice path calls the same method with 2 and a duration. Input and replacements
            // are cleared, as the flags say, only when this returns true.
            if (this.ChatHandler.Req_SendAnyMessage(text,1,0))
            {
                if (this.ClearInputAfterSendOK)
                {
                    this.InputField.text = String.Empty;
                }
                if (this.ClearReplaceTextAfterSendOK)
                {
                    this.mCurrentTextReplace.Clear();
                }
            }

            // Closes the more panel whether or not the send succeeded.
            if (hasShowMore)
            {
                OnAddBtnClick();
            }
        }

        public void DOReq_SendPublicMessage(Int32 channel, String msg,bool needMoney)
        {
            this.ChatHandler.Req_SendPublicMessage(channel, msg, needMoney);
            
        }

        /// <summary>
        /// Copies the text between matches into the shared builder, puts m.Groups[2].Value in place
        /// of each match, and then adds the tail after the last match. For "ab#3&gt;cd" the output
        /// is "ab", then that group value, then "cd".
        /// </summary>
        protected String GetEmotText(String outputText)
        {
            s_TextBuilder.Length = 0;
            var lastindex = 0;
            foreach (Match m in s_EmotRegex.Matches(outputText))
            {
                s_TextBuilder.Append(outputText.Substring(lastindex, m.Index - lastindex));
                s_TextBuilder.Append(m.Groups[2].Value);
                lastindex = m.Index + m.Length;
            }
            s_TextBuilder.Append(outputText.Substring(lastindex, outputText.Length - lastindex));
            return s_TextBuilder.ToString();
        }

        /// <summary>
        /// A null key clears every token, a null value removes one key, and otherwise the value is
        /// set or overwritten.
        /// </summary>
        public void SetReplaceText(String key, String value)
        {
            if (key == null)
            {
                this.mCurrentTextReplace.Clear();
            }
            else if (value == null)
            {
                this.mCurrentTextReplace.Remove(key);
            }
            else
            {
                this.mCurrentTextReplace[key] = value;

            }
        }

        #endregion

        #region 聊天窗口（最近联系人）

        /// <summary>
        /// Switches to the private tab through a virtual click, which does nothing if that tab is
        /// already current. It then titles the window with CurrentPrivateChatTarget, which must be
        /// non-null, and reloads the list from index 0.
        /// </summary>
        public void OnRecentChatActorAdd()
        {
            CurrentChannelVirtualClick((int)Framework.eChatChannel.ePrivate);

            Framework.ChatActorInfo actor = Framework.ChatInterface.Instance.CurrentPrivateChatTarget;
            TitleNameText.text = actor.actorName;

            RecentChatActorList.DoReloadData(0);
        }

        public void OnRecentChatActorSelected()
        {
            CurrentChannelVirtualClick((int)Framework.eChatChannel.ePrivate);
            Framework.ChatActorInfo actor = Framework.ChatInterface.Instance.CurrentPrivateChatTarget;
            TitleNameText.text = actor.actorName;
        }

        public void OnRecentChatActorRefresh()
        {
            RecentChatActorList.DoReloadData(0);
        }

        public static ChatWindow GetComponent_ChatWindow(GameObject gameObject)
        {
            return gameObject.GetComponent<ChatWindow>();
        }

        #endregion

        #region more

        /// <summary>
        /// 按下加号按钮
        /// </summary>
        public void OnAddBtnClick()
        {
            if (hasShowMore)
            {
                hasShowMore = false;
                more.DOMoveY(-20, 0.2f);

            }
            else
            {
                more.DOMoveY(-1, 0.2f);
                hasShowMore = true;
            }
        }

        /// <summary>
        /// Puts ZhuangBeiLieBiao where BiaoQing first stood and moves BiaoQing to (2000, 0, 0).
        /// Only one of the two lists sits at the shared spot at a time.
        /// </summary>
        public void OnZhuangBeiBtnClick()
        {
            SetNotActivedUpBtns();

            Transform zhuangBeiAct = transform.Find("Content/More/upBtns/btnZhuangBei/act");
            zhuangBeiAct.gameObject.SetActive(true);

            // Vector3.zero means "not captured yet", so BiaoQing's spot is recorded once, the
            // first time either tab is pressed. If BiaoQing really sits at the origin, the spot is
            // captured again on every press.
            if (sourcePos == Vector3.zero)
            {
                sourcePos = new Vector3(BiaoQing.transform.position.x, BiaoQing.transform.position.y, BiaoQing.transform.position.z);
            }
            ZhuangBeiLieBiao.transform.position = sourcePos;
            BiaoQing.transform.position = new Vector3(2000, 0, 0);
        }

        /// <summary>
        /// Mirrors OnZhuangBeiBtnClick with the two lists swapped.
        /// </summary>
        public void OnBiaoQingBtnClick()
        {
            SetNotActivedUpBtns();

            Transform zhuangBeiAct = transform.Find("Content/More/upBtns/btnBiaoqing/act");
            zhuangBeiAct.gameObject.SetActive(true);

            if (sourcePos == Vector3.zero)
            {
                sourcePos = new Vector3(BiaoQing.transform.position.x, BiaoQing.transform.position.y, BiaoQing.transform.position.z);
            }
            BiaoQing.transform.position = sourcePos;
            ZhuangBeiLieBiao.transform.position = new Vector3(2000, 0, 0);
        }

        /// <summary>
        /// Hides the "act" child of every button under upBtns. Each such button needs an "act"
        /// child.
        /// </summary>
        private void SetNotActivedUpBtns()
        {
            Transform pn = transform.Find("Content/More/upBtns");
            for (int i = 0; i < pn.childCount; i++)
            {
                Transform child = pn.GetChild(i).Find("act");
                child.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The height is at least 300, plus 100 for each line. For example, 2 lines give 300 and 5
        /// lines give 500. Setting world Y to -(height/2) uses integer division, so 500 gives -250.
        /// </summary>
        public void ReSetZhuangBeiViewportSize(int line)
        {
            int height = Math.Max(300, line * 100);
            Transform viewport = transform.Find("Content/More/down/ZhuangBeiLieBiao/ScrollRectPanel/viewport");
            var rt = viewport.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
            rt.position = new Vector3(rt.position.x, -(height / 2), rt.position.z);
        }

        /// <summary>
        /// Replaces the whole input with "[itemName]" and maps that token to link markup for
        /// DOSend. Item "Sword" with color "red" and data "7" maps to
        /// "&lt;a;[Sword];red;ZhuangBeiId,7;/&gt;".
        /// </summary>
        public void OnZhuangBeiItemClick(int itemId, string itemName, string color, string data)
        {
            itemName = string.Format("[{0}]", itemName);
            InputField.text = itemName;

            string newMessage = ZhuangBeiFormat(itemId, itemName, color, data);

            mCurrentTextReplace[itemName] = newMessage;
        }

        public static string ZhuangBeiFormat(int itemId, string itemName, string color, string data)
        {
            return string.Format("<a;{0};{1};{2};/>", itemName, color, string.Format("ZhuangBeiId,{0}",data));
        }

        /// <summary>
        /// Puts a display token in the input, sends it through DOSend, then restores the input the
        /// player had typed. A coordinate of -1 on any axis sends the scene name as plain text.
        /// </summary>
        public void SendLocation(Vector3 location, string sceneName, string sceneId)
        {
            var inputstring = InputField.text;
            if (location.x != -1 && location.y != -1 && location.z != -1)
            {
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to even.
                // For example, (12.6, 0, 30.2) shows as "Scene(13,30)", while the link payloads
                // below keep the unrounded x and z.
                sceneName = string.Format("{0}({1},{2})", sceneName, Convert.ToInt32(location.x), Convert.ToInt32(location.z));
                // The markup is an animated quad whose opera payload is "XiaoFeiXie,x,z,id",
                // followed by a link showing the scene text with the payload "WeiZhi,x,z,id".
                var keyString = string.Format("<quad size=0 ani=xiaofeixie opera={3} /> <a;{0};{1};{2};/>  ", sceneName, 1, string.Format("WeiZhi,{0},{1},{2}", location.x, location.z, sceneId)
                                             , string.Format("XiaoFeiXie,{0},{1},{2}", location.x, location.z, sceneId));
                InputField.text = sceneName;
                mCurrentTextReplace[sceneName] = keyString;
            }
            else
            {
                InputField.text = string.Format("{0}", sceneName);
            }
            // DOSend's 50-character limit applies here to the display text, not to the expanded
            // markup.
            DOSend();

            InputField.text = inputstring;
        }

        /// <summary>
        /// Only closes the panel; it never opens it.
        /// </summary>
        public void OnMoreCloseClick()
        {
            if (hasShowMore)
            {
                OnAddBtnClick();
            }
        }

        #endregion

        /// <summary>
        /// 设置新的新闻数量
        /// </summary>
        /// <param name="num"></param>
        public void SetNewMessageNum(int num)
        {
            NewMessage.gameObject.SetActive(true);
            NewMessageText.text = string.Format("您有{0}条新消息",num);

        }

        /// <summary>
        /// A forced switch to the current channel, which redraws it and clears the new-message
        /// state.
        /// </summary>
        public void NewMessageClick()
        {
            NewMessage.gameObject.SetActive(false);
            ChatSimpleMessageHandler.IsNotAppendChatBox = false;
            SetCurrentChannelMain(ChatHandler.CurrentChannel, true);
        }

        #region 联系人

        public void OnbtnLianxiRenClick()
        {
            if (PannelLianXiRen.active)
            {
                PannelLianXiRen.SetActive(false);
            }
            else
            {
                PannelLianXiRen.SetActive(true);
            }
        }
        /// <summary>
        /// used by messsagehandler
        /// </summary>
        public void CloseLianXiRen2()
        {
            PannelLianXiRen.SetActive(false);
        }

        public void OpenLianXiRen2()
        {
            PannelLianXiRen.SetActive(true);
        }
        public void OnLianXiRenClosePannelClick()
        {
            if (PannelLianXiRen.active)
            {
                PannelLianXiRen.SetActive(false);
            }
        }

        /// <summary>
        /// Clears the selection when the grid is empty. If a contact is already selected, it
        /// highlights that contact and unpauses the handler without switching channel. Otherwise it
        /// selects the first grid child.
        /// </summary>
        public void SetFirstLianXiRenItem()
        {
            int child_num = LianXiRenGirdLayout.transform.GetChildCount();
            if (child_num == 0)
            {
                ChatInterface.Instance.actorId = 0;
                return;
            }
            if (ChatInterface.Instance.actorId != 0)
            {
                SetCurrentLianXiRenItem(ChatInterface.Instance.actorId.ToString());
                ChatHandler.Pause = false;
                return;
            }
            firstComeIn = false;
            Transform child = LianXiRenGirdLayout.transform.GetChild(0);
            _OnLianXiRenItemClick(child.gameObject);
        }

        /// <summary>
        /// 联系人个体点击事件.
        /// </summary>
        /// <param name="obj"></param>
        public void OnLianXiRenItemClick(GameObject obj)
        {
            _OnLianXiRenItemClick(obj);

            foreach (var lianxiren in ChatInterface.Instance.mLianXiRenList)
            {
                if (lianxiren.Value.HasUnReadMsg)
                {
                    LianXiRenItem many = lianxiren.Value;

                    ChatInterface.Instance._ShowXiaoXiTongZhi2(true, many.ActorId, many.Name, many.Icon, many.Job, (ushort)many.Level);
                    break;
                }
            }
        }


        /// <summary>
        /// The clicked item needs children named "redpoint", "actorId" holding a whole number, and
        /// "Name". The channel switch is forced so the private view refreshes even when it is
        /// already open.
        /// </summary>
        private void _OnLianXiRenItemClick(GameObject obj)
        {
            SetCurrentChannelMain((int)Framework.eChatChannel.ePrivate, true);

            ChatHandler.Pause = false;

            //去除小红点
            obj.transform.Find("redpoint").gameObject.SetActive(false);

            if (null == Instance)
            {
                Instance = this;
            }

            uint actorId = Convert.ToUInt32(obj.transform.Find("actorId").GetComponent<UnityEngine.UI.Text>().text);
            string name = obj.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text;

            _SetCurrentPrivateActor(actorId, name);
        }

        [LuaInterface.NoToLua]
        private void _SetCurrentPrivateActor(UInt32 actorId, string actorName)
        {

            // Marks the contact as read and refreshes the notice. It then makes ChatInterface
            // point at this contact and highlights its grid item.
            ChatInterface.Instance.mLianXiRenList[actorId].HasUnReadMsg = false;
            ChatInterface.Instance.RefreshTongZhi();

            Framework.ChatInterface.SetPrivateChatActorIdAndName(actorId, actorName);
            Framework.ChatInterface.SetCurrentChatByActorID(Convert.ToUInt32(actorId));
            //进行选中项的状态值的变化


            SetCurrentLianXiRenItem(actorId + "");
        }

        /// <summary>
        /// Shows "curr" only on the child whose "actorId" text equals the given string exactly.
        /// Matching is by text, so "012" does not match 12.
        /// </summary>
        private void SetCurrentLianXiRenItem(string actorId)
        {
            int num = LianXiRenGirdLayout.transform.GetChildCount();
            for (int i = 0; i < num; i++)
            {
                Transform trans = LianXiRenGirdLayout.transform.GetChild(i);
                Transform curr = trans.Find("curr");
                Transform actor = trans.Find("actorId");
                UnityEngine.UI.Text text = actor.GetComponent<UnityEngine.UI.Text>();
                if (text.text == actorId)
                {
                    curr.gameObject.SetActive(true);
                }
                else
                {
                    curr.gameObject.SetActive(false);
                }
            }
        }
        public uint GetMyActorId()
        {
            return 0;
        }

        /// <summary>
        /// 清理所有联系人
        /// </summary>
        public void ClearAllLianXiRen()
        {
            Framework.ChatInterface.Instance.actorId = 0;
            Framework.ChatInterface.Instance.actorName = string.Empty;
            Framework.ChatInterface.Instance.ClearMChatPrivateMessageLookup();
            Framework.ChatInterface.Instance.RecentChatActorInfoList.Clear();
            Framework.ChatInterface.Instance.CurrentPrivateChatTarget = null;
            Framework.ChatInterface.Instance.mLianXiRenList.Clear();
            SetCurrentChannelMain((int)Framework.eChatChannel.ePrivate, true);

            int myAvtarId = GameState.PlayerAvatarControl.PlayerAvatar.attribute.id;
            Helpers.WriteUserDataHelper helper = new Helpers.WriteUserDataHelper(myAvtarId + "", string.Empty, "PrivateChat");
            System.IO.Directory.Delete(helper.StorePath, true);
            ChatHandler.Pause = false;
        }
        /// <summary>
        /// Asks ChatInterface to trim the oldest contact before adding. An existing entry with the
        /// same id is overwritten as read, with the current time.
        /// </summary>
        public void AddLianXiRen(byte job, uint actorId, string name, int level, byte icon)
        {
            Framework.ChatInterface.Instance.CleanOldestLianXiRen(actorId);
            Framework.ChatInterface.Instance.mLianXiRenList[actorId] = new LianXiRenItem
            {
                ActorId = actorId,
                Name = name,
                Level = level,
                Job = job,
                LastChatTime = System.DateTime.Now,
                HasUnReadMsg = false,
                Icon = icon
            };
            Framework.ChatInterface.Instance.RefreshTongZhi();
        }

        public GameObject LianXiRenNum;
        private UnityEngine.UI.Text lianxirenTxt;
        /// <summary>
        /// 存储联系人列表
        /// </summary>
        public String GetLianXiRen()
        {
            StringBuilder sb = new StringBuilder();

            List<LianXiRenItem> lianxirenList = new List<LianXiRenItem>();
            foreach (var lianxiren in Framework.ChatInterface.Instance.mLianXiRenList)
            {
                lianxirenList.Add(lianxiren.Value);
            }

            lianxirenList.Sort(delegate(LianXiRenItem x, LianXiRenItem y)
            {
                return x.LastChatTime.CompareTo(y.LastChatTime);
            });
            lianxirenList.Reverse();

            for (int j = 0; j < lianxirenList.Count; j++)
            {
                var data = lianxirenList[j];
                sb.Append(string.Format("{0}-{1}-{2}-{3}-{4}-{5};",
                                        data.Job, data.ActorId, data.Name, data.Level, data.HasUnReadMsg.ToString().ToLower(), data.Icon));
            }


            if (null == lianxirenTxt)
            {
                lianxirenTxt = LianXiRenNum.GetComponent<UnityEngine.UI.Text>();
            }
            lianxirenTxt.text = String.Format("{0}/50", Framework.ChatInterface.Instance.mLianXiRenList.Count);
            return sb.ToString();
        }

        /// <summary>
        /// 联系人列表添加小红点
        /// （actorid 的对应list里增加小红点）
        /// </summary>
        [LuaInterface.NoToLua]
        public void LianXiRenAddRedPoint(uint actorid, Dictionary<UInt32, GameObject> objs)
        {
            if (actorid == Framework.ChatInterface.Instance.actorId)
            {
                return;
            }

            Framework.ChatInterface.Instance.mLianXiRenList[actorid].HasUnReadMsg = true;

            if (objs == null)
            {
                objs = new Dictionary<uint, GameObject>();
                for (int i = 0; i < LianXiRenGirdLayout.transform.childCount; ++i)
                {
                    Transform child = LianXiRenGirdLayout.transform.GetChild(i);
                    string c = child.Find("actorId").GetComponent<UnityEngine.UI.Text>().text;
                    objs[Convert.ToUInt32(c)] = child.gameObject;
                }
            }

            if (objs.ContainsKey(actorid))
            {
                //can not use Transform.FindChild because the active state is false 
                objs[actorid].transform.Find("redpoint").gameObject.SetActive(true);
            }
        }

        #endregion

        public GameObject InputPanel;
        /// <summary>
        /// 表情
        /// </summary>
        /// <param name="obj"></param>
        public void EmotClick(GameObject obj)
        {
            String name = obj.transform.name;
            String text = string.Format("[{0}]", name);
            InputField.text = InputField.text + text;
            InputField.caretPosition = 3;
            String message = string.Format("<quad size={0} ani={1} />", 28, name);

            mCurrentTextReplace[text] = message;
        }

        #region  广播
        /// <summary>
        /// While true, Update redraws the remaining-character counter every frame.
        /// </summary>
        bool _isGuangBo = false;           //记录是否是广播输入的状态
        private UnityEngine.UI.InputField _chatGuangBoInfo;        //广播的框
        public GameObject ChatGuangBo;       //  广播聊天框  
        public GameObject ChatGuangBoInfo;
        private static int GUANGBOMAXLENGTH = 20;
        public GameObject stillNum;
        private UnityEngine.UI.Text _stillNum;
        /// <summary>
        /// 点击叉叉
        /// </summary>
        public void ChatGuangBoClose()
        {
            _isGuangBo = false;
            ChatGuangBo.SetActive(false);
        }

        /// <summary>
        /// 打开广播界面
        /// </summary>
        public void ChatGuangBoOpen()
        {
            _isGuangBo = true;
            if (null == _chatGuangBoInfo)
            {
                _chatGuangBoInfo = ChatGuangBoInfo.GetComponent<UnityEngine.UI.InputField>();
            }
            ChatGuangBo.SetActive(true);
            _chatGuangBoInfo.text = string.Empty;
        }

        /// <summary>
        /// 点击广播之后
        /// </summary>
        public void ChatGuangBoBtnOk()
        {
            string sendContent = _chatGuangBoInfo.text;
            if (String.IsNullOrEmpty(sendContent))
            {
                return;
            }
            if (sendContent.Length > GUANGBOMAXLENGTH)
            {
                return;
            }
            ChatHandler.Req_SendPublicMessage(1, sendContent, true);
            ChatGuangBoClose();
            OnAddBtnClick();
        }

        void Update()
        {
            if (_isGuangBo)
            {
                if (null == _chatGuangBoInfo)
                {
                    _chatGuangBoInfo = ChatGuangBoInfo.GetComponent<UnityEngine.UI.InputField>();
                }
                if (null == _stillNum)
                {
                    _stillNum = stillNum.GetComponent<UnityEngine.UI.Text>();
                }
                // At the 20-character limit, 15 typed characters show 5 remaining, while 23 show a
                // red over-limit message.
                var currLength = _chatGuangBoInfo.text.Length;
                if (currLength <= GUANGBOMAXLENGTH)
                {
                    _stillNum.text = string.Format("您还能够输入{0}个字", GUANGBOMAXLENGTH - currLength);
                }
                else
                {
                    _stillNum.text = "<color=#ff0000>输入了超过" + GUANGBOMAXLENGTH + "个字</color>";
                }

            }


            // Once RecordSec drops below 0 it shows a toast and ends the recording as if the
            // button had been released.
            if (Framework.ChatInterface.Recording)
            {
                if (Framework.ChatInterface.RecordSec < 0)
                {
                    VELNOZO.VELNOZOManager.Instance.ShowToast("每个语音最大只允许录20秒", 3);
                    OnSpeakerPressUp(null);
                }
            }
        }
        #endregion


        /// <summary>
        /// Tracks whether the more panel is shown. Only OnAddBtnClick changes it.
        /// </summary>
        private bool hasShowMore = false;

        private Vector3 sourcePos;

        private bool firstComeIn = true;

        [LuaInterface.NoToLua]
        public void ExtenOpen(GameObject item)
        {
            UInt32 actorId = Convert.ToUInt32(item.transform.Find("actorId").GetComponent<UnityEngine.UI.Text>().text);
            winlua.Call<UInt32, Vector3>("ExtenOpen", actorId, item.transform.position);
        }

        [LuaInterface.NoToLua]
        public void ExtenOpen2(UInt32 actorId, String name, Int32 job, UInt16 level)
        {
            // Packs the contact as "id-name-job-level" for the Lua side to split.
            String extenInfo = string.Format("{0}-{1}-{2}-{3}", actorId, name, job, level);
            winlua.Call<String>("ExtenOpen2", extenInfo);
        }

        [LuaInterface.NoToLua]
        public void ExtenClose(GameObject item)
        {
        }

        /// <summary>
        /// Clears the current target if it is this contact, removes matching recent entries as it
        /// scans, removes the contact, and then force-refreshes the private channel.
        /// </summary>
        public void DeleteChat(UInt32 actorId)
        {
            if (ChatInterface.Instance.actorId == actorId)
            {
                ChatInterface.Instance.actorId = 0;
                ChatInterface.Instance.actorName = string.Empty;
                ChatInterface.Instance.CurrentPrivateChatTarget = null;
            }

            for (int i = 0; i < ChatInterface.Instance.RecentChatActorInfoList.Count; i++)
            {
                if (ChatInterface.Instance.RecentChatActorInfoList[i].actorID == actorId)
                {
                    ChatInterface.Instance.RecentChatActorInfoList.RemoveAt(i);
                }
            }


            if (ChatInterface.Instance.mLianXiRenList.ContainsKey(actorId))
            {
                ChatInterface.Instance.mLianXiRenList.Remove(actorId);
            }

            SetCurrentChannelMain((int)Framework.eChatChannel.ePrivate, true);
        }


        #region  有关发送语音

        public GameObject BtnSpeak;

        /// <summary>
        /// Swaps the text input panel for the voice panel. OnInputSpeakerClick swaps back.
        /// </summary>
        public void OnVoiceSpeakerClick()
        {
            InputPanel.SetActive(false);
            VoicePannel.SetActive(true);
        }

        public void OnInputSpeakerClick()
        {
            InputPanel.SetActive(true);
            VoicePannel.SetActive(false);
        }

        public GameObject VoicePannel;
        /// <summary>
        /// Ignores a second press-down that comes before the press-up.
        /// </summary>
        private bool recording = false;
        [LuaInterface.NoToLua]
        public void OnSpeakerPressDown(GameObject obj)
        {
            if (recording)
            {
                return;
            }
            recording = true;
            Debug.Log("开始录音");

            bool flag = false;
            if (ChatInterface.Instance.StartRecord())
            {
                flag = true;

            }


            winlua.Call<Boolean>("ControlVoiceIcon", flag);
        }

        [LuaInterface.NoToLua]
        public void OnSpeakerPressUp(GameObject obj)
        {
            recording = false;

            Debug.Log("停止录音");
            int second = ChatInterface.Instance.EndRecord();


            winlua.Call<Boolean>("ControlVoiceIcon", false);
            if (second < 2)
            {
                VELNOZO.VELNOZOManager.Instance.ShowToast("录音时间过短", 3);
                return;
            }

            ChatHandler.Req_SendAnyMessage(string.Empty, 2, second);
           

        }


        #endregion

        #region 动画

        /// <summary>
        /// tweenUITransition is read in Awake, so these calls need a TweenUITransition on the same
        /// object.
        /// </summary>
        public void ShowEntryTransition()
        {
            tweenUITransition.EntryTransition();
        }

        public void ShowExitTransition()
        {
            tweenUITransition.ExitTransition();
        }

        #endregion

    }
}
