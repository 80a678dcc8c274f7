/*
 * Fills and lays out one chat message row. SetMessageData strips any voice tag from the message,
 * then fills name, level, colours, channel and head icons and VIP badges from the channel's
 * settings. DOLayout afterwards sizes the text field, background and whole row around the text's
 * preferred size, and adds room for a voice strip. Awake caches the rect transforms and default
 * sizes that DOLayout depends on. PlayVoice and OnOpenClick read the data stored by the last
 * SetMessageData call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Framework;
using System.Collections.Generic;
using GameState;
using Lua;
using GameLogic.GUI;
using LuaInterface;
using System.Text.RegularExpressions;


namespace VELNOZO
{
    public class VELNOZOChatBox : VELNOZOChatBoxBase
    {
		/// <summary>
		/// When false the row is mirrored: the chat field grows leftwards from the right edge
		/// recorded in Awake.
		/// </summary>
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public bool LeftToRight = true;
		/// <summary>
		/// Padding added around the chat field's size to get the background size in DOLayout.
		/// </summary>
		[NoToLua]
		public float ChatBG_GapTop = 4;
		[NoToLua]
		public float ChatBG_GapLeft = 10;
		[NoToLua]
		public float ChatBG_GapBottom = 4;
		[NoToLua]
		public float ChatBG_GapRight = 8;

		public float Name_VIPIcon_Gap = 4;
		private bool _hasVoice;
		/// <summary>
		/// Result of matching VoiceRegex on the last message: group 1 is the length, group 2 the
		/// media id used by PlayVoice.
		/// </summary>
		private Match _voiceMatch;

		public Image ChatBG;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public VELNOZOImage ChannelIcon;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public VELNOZOImage HeadIcon;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public List<VELNOZOImage> FlagIcons;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public RectTransform FlagIconRoot;

		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public GameObject Voice;
		private RectTransform _voiceT;

		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public GameObject VoiceLength;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public List<Sprite> VipIcons;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public GameObject VIP;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public Text VipLevel;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public Image VipZhuanShi;
		
		private Text _voiceLengthT;

		/// <summary>
		/// Designed chat field position, restored at the start of every DOLayout so the voice and
		/// mirror offsets don't build up when a row is reused.
		/// </summary>
		private Vector2 _chatFieldCtp;

		protected RectTransform ChatBGRectTransform;
		protected bool Respawned;
		protected Vector2 DefaultChatBGRectTransformSize;
		protected RectTransform NameTextRectTransform;
		protected float ChatFieldRectTransformOriginX;
		
		protected ChatStruct mChatData;

        [AdvancedInspector.Group("用户设置")]
        public GameObject ActorIdText = null;

		private ChatStruct _data;

        public override string text
		{
			get
			{
				return ChatField.text;
			}
			set
			{
				ChatField.text = value;
			}
		}
		
		/// <summary>
		/// base.Awake must run first because it sets ChatFieldRectTransform, which is read below;
		/// ChatFixedHeight is overwritten with the background's designed height.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			ChatBGRectTransform = ChatBG.GetComponent<RectTransform>();
			DefaultChatBGRectTransformSize = ChatBGRectTransform.sizeDelta;
			ChatFixedHeight = ChatBGRectTransform.sizeDelta.y;
			
			NameTextRectTransform = NameText.GetComponent<RectTransform>();
			
			// Right edge of the chat field (x plus width), the anchor the mirrored layout keeps
			// fixed.
			if(!LeftToRight)
				ChatFieldRectTransformOriginX = ChatFieldRectTransform.anchoredPosition.x + ChatFieldRectTransform.sizeDelta.x;
			
			var lHIconBh = HeadIcon.GetComponent<VELNOZOClickHandler>();
			if(lHIconBh != null)
				lHIconBh.OnClickEvent.AddListener(new UnityEngine.Events.UnityAction(this.OnHeadIconClicked));
			
			_voiceT = Voice.GetComponent<RectTransform>();
			_chatFieldCtp = ChatFieldRectTransform.anchoredPosition;
			_voiceLengthT = VoiceLength.GetComponent<Text>();
		}

		protected virtual void OnHeadIconClicked()
		{
            ChatInterface.OnActorClickEvent(this.MessageData);
        }


        [NoToLua]
        public override void SetMessageData(ChatStruct data)
        {
			// Example: "<v_o_i_c_e len=5 id=ab.cd/>hi" shows "hi" as text, shows "5''" as the
			// length and keeps "ab.cd" as the media id.
			string lMsg = data.msg;
			if (Regex.IsMatch(data.msg, VoiceRegex)) {
				_hasVoice = true;
				_voiceMatch = Regex.Match(data.msg, VoiceRegex);
				lMsg = lMsg.Replace(_voiceMatch.Groups[0].Value, string.Empty);
				_voiceLengthT.text = string.Format("{0}''", _voiceMatch.Groups[1].Value);
			} else {
				_hasVoice = false;
            }

			_data = data;
			
			base.SetMessageData(data);
			
			ChatSettings lChatSettings = ChatSettings.GetChatSettings();
			ChatSettings.Chat_requirement lRequirement = null;
			
			ChatActorInfo lActorInfo = data.actorInfo;

            // With settings for the channel the row gets full styling; otherwise only the sender
            // name is prepended to the message.
            if (lChatSettings.channel_settings.TryGetValue((int)data.channelID, out lRequirement))
			{
				NameText.text = lActorInfo.actorName;
				NameText.color = lRequirement.fullstyle_namecolor;
				LvText.text = string.Format("{0}", lActorInfo.actorlevel);
				ChatField.color = lRequirement.fullstyle_textcolor;
				HeadIcon.SetIcon(string.Format("icon_role_{0}", lActorInfo.Job));
				
				var lChannelIcon = lRequirement.icon;
				var lTempStr = lMsg;

                // Broadcast messages get red text and a fixed channel icon instead of the
                // channel's own.
                if (data.actorInfo.IsGuangBo)
                {
                    lTempStr = "<color=#f00f19>" + lTempStr + "</color>";
                    lChannelIcon = "emot_imge_7";
                }
				text = lTempStr;
				if (data.channelID != 4)
				{
					ChannelIcon.SetIcon(lChannelIcon);
				}
				if(ActorIdText != null)
				{
					Text _ActorIdText = ActorIdText.GetComponent<Text>();
					_ActorIdText.text = data.actorInfo.actorName;
				}
				if (VIP != null)
				{
					// vipinfo[1] is treated as the VIP level; 0 hides the VIP object.
					if (data.actorInfo.vipinfo[1] == 0){
						VIP.gameObject.SetActive(false);
					}
					else {
						VIP.gameObject.SetActive(true);
						VipLevel.text = data.actorInfo.vipinfo[1].ToString();
					}
					byte types = data.actorInfo.vipinfo[0];
					
					VipZhuanShi.gameObject.SetActive(true);
					// types is promoted to int, so no high bits are lost and (types<<5)>>7 equals
					// types>>2. The tests therefore pick icon 2 for types >= 4, icon 1 for 2–3,
					// icon 0 for 1, and hide it for 0; for example, 5 gives 5>>2 = 1, so icon 2.
					if (Convert.ToBoolean((types << 5) >> 7)){
						VipZhuanShi.overrideSprite = VipIcons[2];
					}
					else if (Convert.ToBoolean((types << 6) >> 7)) {
						VipZhuanShi.overrideSprite = VipIcons[1];
					}
					else if (Convert.ToBoolean((types << 7) >> 7)){
						VipZhuanShi.overrideSprite = VipIcons[0];
					}
					else {
						VipZhuanShi.gameObject.SetActive(false);
					}
				}
				
				// Counts value pairs whose second entry is positive, capped at FlagIcons.Count,
				// then disables the flag images from that count onward.
				int lIconIndex = 0;
				for (int j = 0; j < lActorInfo.vipinfo.Count; j+=2)
				{
					if (lIconIndex >= FlagIcons.Count) break;
					var pp = lActorInfo.vipinfo[j];
					var yy = lActorInfo.vipinfo[j+1];
					
					if (yy > 0)
					{
						lIconIndex++;
					}
				}
				
				for (int j = lIconIndex; j < FlagIcons.Count; j++)
				{
					FlagIcons[j].GetComponent<Image>().enabled = false;
				}
				
				// Example: name at x 20, gap 4, preferred width 60 puts the flag root at 84, or at
				// -44 when mirrored.
				Vector2 lNameAnchor = NameTextRectTransform.anchoredPosition;
				Vector2 lVipAnchor = FlagIconRoot.anchoredPosition;
				if(LeftToRight)
					lVipAnchor.x = lNameAnchor.x + Name_VIPIcon_Gap + NameText.preferredWidth;
				else
					lVipAnchor.x = lNameAnchor.x - Name_VIPIcon_Gap - NameText.preferredWidth;
				FlagIconRoot.anchoredPosition = lVipAnchor;
				// Always hidden here; DOLayout turns it on when the message carried a voice tag.
				Voice.SetActive(false);
			}
			else
			{
                text = lActorInfo.actorName + lMsg;
			}
        }

		/// <summary>
		/// Example: preferred text 100x20 becomes 115x40 (width capped at the field's width), so
		/// the background is 133x48. If the designed background height was 32, the row grows by 16
		/// over its default.
		/// </summary>
		public override void DOLayout()
		{
			Vector2 lChatFieldSize = new Vector2(ChatField.preferredWidth + 15, ChatField.preferredHeight + 20);
			if(lChatFieldSize.x > ChatFieldRectTransform.sizeDelta.x) {
				lChatFieldSize.x = ChatFieldRectTransform.sizeDelta.x;
			}
			ChatFieldRectTransform.anchoredPosition = _chatFieldCtp;
			// Shifts x so the field's right edge stays at the origin recorded in Awake while its
			// width changes.
			if(!LeftToRight)
			{
				Vector2 juggle = ChatFieldRectTransform.anchoredPosition;
				juggle.x = ChatFieldRectTransformOriginX - lChatFieldSize.x;
				ChatFieldRectTransform.anchoredPosition = juggle;
			}
			
			float lChatBGTargetWidth = lChatFieldSize.x + ChatBG_GapLeft + ChatBG_GapRight;
			float lChatBGTargetHeight = lChatFieldSize.y + ChatBG_GapTop + ChatBG_GapBottom;
			lChatFieldSize.x = lChatBGTargetWidth;
			
			float lObjectDeltaHeight = lChatBGTargetHeight - DefaultChatBGRectTransformSize.y;
			
			if(lObjectDeltaHeight > 0)
			{
				lChatFieldSize.y = lChatBGTargetHeight;
				
				float lTargetHeight = DefaultChatBoxSize.y + lObjectDeltaHeight;
				ChatBoxRectTransform.sizeDelta = new Vector2(DefaultChatBoxSize.x, lTargetHeight);
			}
			else
			{
				ChatBoxRectTransform.sizeDelta = DefaultChatBoxSize;
			}
			
			if(_hasVoice)
			{
				Voice.SetActive(true);
				// A voice strip forces the background to at least 250 wide and adds the strip's
				// height plus 5. The text is moved down by that amount and the row grows by the
				// same.
				lChatBGTargetWidth = Math.Max(lChatBGTargetWidth, 250.0f);
				var lCurVoiceY = _voiceT.sizeDelta.y + 5.0f;
				lChatBGTargetHeight += lCurVoiceY ;
				var lCtp = ChatFieldRectTransform.anchoredPosition;
				if(!LeftToRight)
				{
					_voiceT.localPosition = new Vector3(-(lChatBGTargetWidth-20.0f), _voiceT.localPosition.y, _voiceT.localPosition.z);
					lCtp.x = -(lChatBGTargetWidth + 82);
				}
				lCtp.y -= lCurVoiceY;
				ChatFieldRectTransform.anchoredPosition = lCtp;
				var lSizeCtbt = ChatBoxRectTransform.sizeDelta;
				lSizeCtbt.y += lCurVoiceY;
				ChatBoxRectTransform.sizeDelta = lSizeCtbt;
			}
			
			ChatBGRectTransform.sizeDelta = new Vector2(lChatBGTargetWidth, lChatBGTargetHeight);
		}



		/// <summary>
		/// Sends "id-name-job-level" plus the row's world position and server id to the Lua
		/// function ExtenOpen2; needs SetMessageData to have run.
		/// </summary>
		public void OnOpenClick() {
			var lData = string.Format("{0}-{1}-{2}-{3}", _data.actorInfo.actorID, _data.actorInfo.actorName, _data.actorInfo.Job, _data.actorInfo.actorlevel);
			VELNOZOWindowLua lLua = ChatWindow.Instance.winlua;
			lLua.Call<string, Vector3, int>("ExtenOpen2", lData, this.transform.position, _data.actorInfo.serverID);
		}


		/// <summary>
		/// Uses the media id from the last voice match together with the local player's id, so it
		/// relies on a voice message having been set.
		/// </summary>
		public void PlayVoice() {
			var lActorId = PlayerAvatarControl.PlayerAvatar.attribute.id;
			var lMediaId = _voiceMatch.Groups[2].Value;
			ChatInterface.Instance.PlayVoice(lMediaId, lActorId);
		}

		
		
	}

}
