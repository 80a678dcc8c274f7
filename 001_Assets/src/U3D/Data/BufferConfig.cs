/*
 * Holds the client's buff configuration: the buff table loaded from config/rawdata/buffconfig at
 * construction, a list of server buff entries, and a table of effect types that Lua cares about.
 * Lookups take an integer id. GetBufferIcon builds a name from a row's icon number, and
 * IsBufferHaveIcon treats icon 0 as no icon. IsBufferEffectGoesToLua tests whether an effect type
 * has a row. LiveBuffer pairs a server buff entry with a float lifetime.
 */
using ConfigData;

using UnityEngine;
using System;
using System.Collections.Generic;
using NetWorkUnit;
using UnityCommon;

namespace GameState
{
	//! 当前跑到Buff上了
	public class LiveBuffer
	{
		public float				liveTime;
		public otherPlayerbufferStruct 		cfg;
	}
	public class BufferModel : Singleton<BufferModel>
    {
		public RawDataIntDictionary<buffconfig> bufferConfig;
		//! 服务器下所有的Buff行为
		public List<otherPlayerbufferStruct>	NetworkBufferList ;
		
		public Dictionary<int, buffconfig> subbufferlayerCache = new Dictionary<int, buffconfig>();
		
		//! 存储每个Buff效果对Lua有关心的值
		public RawDataIntDictionary<buff_effect_lua_should_care> buff_effect_lua_should_careConfig;
		
		public BufferModel()
        {
			bufferConfig = new RawDataIntDictionary<buffconfig>("config/rawdata/buffconfig", buffconfig.MAXKEY, buffconfig.SPLITTER, buffconfig.CRC);
			buff_effect_lua_should_careConfig = buff_effect_lua_should_care.CreateRawDataIntDictionary(null);
    	}

		#region Get Model
		public buffconfig GetBuffer(int id)
		{
			return bufferConfig.Get(id);
		} 
		public string GetBufferIcon(int id)
		{
			buffconfig buffer =  bufferConfig.Get(id);
			if (null != buffer)
			{
				// For example, icon 7 yields "skill_buffer_7"; when the lookup returns no row, the
				// method returns null instead of a name.
				return string.Format ("skill_buffer_{0}", buffer.icon);	
			}

			return null;
		}

		public Boolean IsBufferHaveIcon(int bufferId)
		{	
			buffconfig buffer =  bufferConfig.Get(bufferId);
			if (null == buffer)
			{
				Debug.LogError("配置文件找不到bufferId为:"+bufferId+"的配置");
				return false;	
			}
			
			// A row that exists but has icon 0 counts as having no icon, and no error is logged
			// for it.
			if(buffer.icon == 0)
			{
				return false;	
			}
			else
			{
				return true;
			}
		} 

		#endregion

		public bool IsBufferEffectGoesToLua(int effecttype)
		{ 
			// Returns true only when Get returns a row for effecttype.
			return buff_effect_lua_should_careConfig.Get(effecttype, false) != null;
		}
		
	}

}
