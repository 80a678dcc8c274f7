/*
 * Base for chat rows: holds the shared text references, caches the row and field rect transforms
 * and the default row size in Awake, and holds reference-counted message data. SetMessageData
 * retains the data; Cleanup or OnDestroy releases it. DOLayout does nothing here and is left for
 * subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using GameLogic.GUI;
using Framework;

namespace VELNOZO
{
	public class VELNOZOChatBoxBase : MonoBehaviour
	{
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public Text LvText;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public Text NameText;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public LinkImageText ChatField;
		internal int PrefabIndex;

		/// <summary>
		/// Group 1 captures the digits of the length, group 2 the id text.
		/// </summary>
		public static string VoiceRegex = @"<v_o_i_c_e\s*len=(\d+)\s*id=(\w*.?\w*)\s*/>";

		[AdvancedInspector.Group("ungroup")]
		[NoToLua]
		internal RectTransform ChatBoxRectTransform;
		protected RectTransform ChatFieldRectTransform;
		
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public float ChatFixedHeight = 32.0f;
		[AdvancedInspector.Group("用户设置")]
		[NoToLua]
		public float ChatBoxHeightOffset = 32.0f;
		
		protected Vector2 DefaultChatBoxSize;
		
		[AdvancedInspector.Group("ungroup")]
		[NoToLua]
		public ChatStruct MessageData;
		
		public virtual string text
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
		
		protected virtual void Awake()
		{
			ChatBoxRectTransform = GetComponent<RectTransform>();
			ChatFieldRectTransform = ChatField.GetComponent<RectTransform>();
			DefaultChatBoxSize = ChatBoxRectTransform.sizeDelta;
		}
		
		[NoToLua]
		public virtual void SetMessageData(ChatStruct data)
		{
			// Retained so the message stays alive while this row shows it.
			MessageData = data;
			MessageData.Retain();
		}
		
		public void Cleanup()
		{
			if(MessageData != null)
				MessageData.Release();
			// Cleared after releasing so a later OnDestroy does not release the same data again.
			MessageData = null;
		}
		
		protected void OnDestroy()
		{
			if(MessageData != null)
				MessageData.Release();
		}
		
		public virtual void DOLayout()
		{
		}
	}
}
