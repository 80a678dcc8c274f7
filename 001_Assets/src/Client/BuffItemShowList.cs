/*
 * Shows the buffs on one tracked creature as a vertical list of prefab rows under a grid root,
 * growing the root's height by 100 for each row. SetTarget picks the creature, clears existing
 * rows and builds rows from its current buff list; OnAddBuff, OnUpdateBuff and OnRemoveBuff then
 * keep rows in step with single buff changes. Two dictionaries keyed by buff_handle hold each row
 * object and its latest buff data and are kept to the same keys, since Update reads both every
 * frame to refresh the countdown text.
 */
using UnityEngine;
using UnityEngine.UI;
using NetWorkUnit;
using System;
using GameLogic;
using ConfigData;
using GameState;
using UserInput;
using UnityCommon;
using VELNOZO;
using LuaInterface;
using System.Collections.Generic;

	public class BuffItemShowList : VELNOZOEntityBufferListenerBase
	{
		public GameObject m_IteamPrefab;
		
		public RectTransform m_GridRoot;
		
		/// <summary>
		/// Dictionary.Add throws on a repeated buff_handle, so a handle must be removed or cleared
		/// before it can be shown again.
		/// </summary>
		private Dictionary<long, GameObject> m_BuffIteamDic = new Dictionary<long, GameObject>();
		
		private Dictionary<long, otherPlayerbufferStruct> m_BuffData = new Dictionary<long, otherPlayerbufferStruct>();
		
		public string Buff_IconPath = "icon_buff_";
		
		void Start()
		{
		}

		void Update()
		{
			RefBuffTime();
		}

		public override void SetTarget(long handle, OnBuffClick click)
		{
			// Retargeting the same handle keeps the current rows untouched.
			if(m_handle == handle)
			{
				return ;
			}
			base.SetTarget(handle, click);
			Creature refObj = null;
			// Rows are cleared either way; only a found creature gets rows rebuilt from its
			// NetBufferInfo.
			if(EntityManager.Instance.FindEntity(handle, out refObj))
			{
				OnClearBuff(false);
				OnInitBuff(refObj.NetBufferInfo);
			}
			else
			{
				OnClearBuff(false);
			}
		}

		public override void  OnInitBuff(List<otherPlayerbufferStruct> input)
		{
			int count = input.Count;
			for(int i=0; i<count; i++)
			{
				buffconfig tmpBuffCfg = Singleton<BufferModel>.Instance().GetBuffer(input[i].id);
				// Buffs without config or with icon 0 get no row and stay out of both
				// dictionaries, so later update and remove calls for them are ignored.
				if(tmpBuffCfg == null || tmpBuffCfg.icon == 0)
				{
					continue;
				}
				GameObject buffObj = GameObject.Instantiate(m_IteamPrefab) as GameObject;
				buffObj.transform.SetParent(m_GridRoot, false);
				buffObj.SetActive(true); 
				buffObj.transform.localScale = Vector3.one;
				buffObj.transform.localPosition = Vector3.zero;
				m_BuffIteamDic.Add(input[i].buff_handle, buffObj);
				m_BuffData.Add(input[i].buff_handle, input[i]);
				SetIteamData(buffObj, input[i], tmpBuffCfg);
				Vector2 preSize = m_GridRoot.sizeDelta;
				preSize.y += 100f;//IteamHeight
				m_GridRoot.sizeDelta = preSize;
			}
		}

		private void SetIteamData(GameObject UI, otherPlayerbufferStruct Data, buffconfig BuffConfig)
		{
			VELNOZOImage buffIcon = UI.transform.Find("BuffIcon").GetComponent<VELNOZOImage>();
			buffIcon.SetIcon(Buff_IconPath + BuffConfig.icon);
			
			Text buffName = UI.transform.Find("BuffName").GetComponent<Text>();
			buffName.text = BuffConfig.name;
			
			Text buffCount = UI.transform.Find("BuffLevel").GetComponent<Text>();
			buffCount.text = string.Format(Language.Get("buff_layer_count_fmt"), Data.layer);
			
			SetIteamTime(UI, Data.GetRemainTime());
			
			Text buffDesc = UI.transform.Find("BuffDec").GetComponent<Text>();
			// A layer of 0 or below leaves the description text as it was.
			if(Data.layer <= 0) return;
			// descParam is indexed by level then layer, both 1-based in the data: level 2, layer 3
			// reads descParam[1][2].
			if(Data.level - 1 < BuffConfig.descParam.Count)
			{
				if(Data.layer > BuffConfig.descParam[Data.level - 1].Count)
				{
					buffDesc.text = "error";
					Debug.LogError("BUFF Datalayer="  + Data.layer +"越界BUFF ID="+BuffConfig.id);
					return;
				}
				
				// The chosen parameter list fills the placeholders of the desc format string in
				// order.
				var descParmLen = BuffConfig.descParam[Data.level - 1][Data.layer - 1].Count;
				object[] descParm = new object[descParmLen];
				
				for(int i=0; i < descParmLen; i++)
				{
					descParm[i] = BuffConfig.descParam[Data.level - 1][Data.layer - 1][i];
				}
				buffDesc.text = string.Format(BuffConfig.desc, descParm);
			}
			else
			{
				buffDesc.text = "error";	
				Debug.LogError("BUFF DataLevel="  + (Data.level - 1) +"越界BUFF ID="+BuffConfig.id);
			}
			
		}

		private void SetIteamTime(GameObject UI, float timeSecs)
		{
			Text buffTime = UI.transform.Find("BuffTime").GetComponent<Text>();
			// Negative remaining time means no limit and shows a fixed label instead of a
			// countdown.
			if(timeSecs < 0)
			{
				buffTime.text = "不限时";
				return ;
			}
			// Fractions are dropped, then split: 3725 seconds gives h=1, m=(3725-3600)/60=2, s=5,
			// shown as "01:02:05"; hours above 99 print with more digits.
			int leftSeconds = (int)(timeSecs);//秒
			
			int h = (int)(leftSeconds/3600);//小时
			int m = (int)((leftSeconds - h*3600)/60); //求分钟
			int s = (int)(leftSeconds % 60);//求秒
			
			string sh = string.Format("{0}", h);
			if(h < 10)
			{
				sh = string.Format("0{0}", h);
			}
			string sm = string.Format("{0}", m);
			if(m < 10)
			{
				sm = string.Format("0{0}", m);
			}
			string ss = string.Format("{0}", s);
			if(s < 10)
			{
				ss = string.Format("0{0}", s);
			}
			buffTime.text = string.Format("{0}:{1}:{2}", sh, sm, ss);
		}
		
		[NoToLuaAttribute]
		public override void OnAddBuff(otherPlayerbufferStruct buf)
		{
			buffconfig tmpBuffCfg = Singleton<BufferModel>.Instance().GetBuffer(buf.id);
			if(tmpBuffCfg != null && tmpBuffCfg.icon != 0)
			{
				GameObject buffObj = GameObject.Instantiate(m_IteamPrefab) as GameObject;
				buffObj.transform.SetParent(m_GridRoot, false);
				buffObj.SetActive(true); 
				buffObj.transform.localScale = Vector3.one;
				buffObj.transform.localPosition = Vector3.zero;
				m_BuffIteamDic.Add(buf.buff_handle, buffObj);
				m_BuffData.Add(buf.buff_handle, buf);
				SetIteamData(buffObj, buf, tmpBuffCfg);
				Vector2 preSize = m_GridRoot.sizeDelta;
				preSize.y += 100f;//IteamHeight
				m_GridRoot.sizeDelta = preSize;
			}

		}

		[NoToLuaAttribute]
		public override void OnUpdateBuff(otherPlayerbufferStruct buf)
		{
			// Only handles that already have a row are refreshed, and the stored data is replaced
			// so the per-frame timer uses the new values.
			if(m_BuffIteamDic.ContainsKey(buf.buff_handle))
			{
				buffconfig tmpBuffCfg = Singleton<BufferModel>.Instance().GetBuffer(buf.id);
				m_BuffData[buf.buff_handle] = buf;
				SetIteamData(m_BuffIteamDic[buf.buff_handle], buf, tmpBuffCfg);
			}
		}

		[NoToLuaAttribute]
		public override void OnRemoveBuff(NetWorkUnit.otherPlayerbufferStruct buf)
		{
			if(m_BuffIteamDic.ContainsKey(buf.buff_handle))
			{
				GameObject.Destroy(m_BuffIteamDic[buf.buff_handle]);
				m_BuffData.Remove(buf.buff_handle);
				m_BuffIteamDic.Remove(buf.buff_handle);

				Vector2 preSize = m_GridRoot.sizeDelta;
				preSize.y -= 100f;//IteamHeight
				m_GridRoot.sizeDelta = preSize;
				// Removing the last row calls the click callback with all zeros.
				if (m_BuffIteamDic.Count == 0 && m_buffClick != null)
				{
					m_buffClick.Invoke(0, 0, 0);
				}
			}
		}

		private void RefBuffTime()
		{
			// Reads only, so neither dictionary changes during the loop; each data key must also
			// exist in the row dictionary or the lookup throws.
			foreach(otherPlayerbufferStruct BuffStruct in m_BuffData.Values)
			{
				GameObject bufObj = m_BuffIteamDic[BuffStruct.buff_handle];
				SetIteamTime(bufObj, BuffStruct.GetRemainTime());
			}
		}
		
		public override void OnClearBuff(bool isEntityRemoved)
		{
			// Height drops 100 per destroyed row, undoing what the add paths grew, before both
			// dictionaries are emptied.
			foreach(KeyValuePair<long, GameObject> BuffStruct in m_BuffIteamDic)
			{
				GameObject.Destroy(BuffStruct.Value);
				Vector2 preSize = m_GridRoot.sizeDelta;
				preSize.y -= 100f;//IteamHeight
				m_GridRoot.sizeDelta = preSize;
			}
			m_BuffIteamDic.Clear();
			m_BuffData.Clear();
		}
	}
