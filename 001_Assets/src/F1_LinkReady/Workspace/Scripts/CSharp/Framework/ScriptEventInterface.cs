/*
 * Bridges client-side callbacks into Lua functions. AttachLuaReference must supply the LuaState
 * first; otherwise SetTable returns without doing anything. SetTable binds one Lua function per
 * event name from the named table and installs the download-progress and performance-level
 * handlers. It then sets s_IsLuaReady. DestroyLuaReference disposes the function table and drops
 * both references.
 */
using UnityCommon;
using UpdateSystem;
using Lua;
using AssetPipeline;
using Debugger;
using LuaInterface;

namespace Framework
{
	//处理客户端生成的Event,与C++中的SetLuaDispatcher,对应
	public class ScriptEventInterface : Singleton<ScriptEventInterface>, ILuaReference
	{
		/// <summary>
		/// Each member's ordinal is its slot in the function table, and its name is the Lua
		/// function looked up. Max is the slot count, so a new event must go before Max.
		/// </summary>
		protected enum LuaApplicationEvent : int
		{
			onDownloadGroupProgress,
			onDeviceEvent,
			onKeyPressEvent,
			onPerformanceLevelChange,
			Max,
		}
		
		protected LuaFunctionTable m_LuaFunctionTable = null;
		
		protected LuaState m_LuaState = null;
		
		
		protected static bool s_IsLuaReady = false;
		
		public void SetTable( string name )
		{
			if ( m_LuaState == null )
				return;
			
			//lua侧如果使用默认参数，c#侧必须设置为与lua侧一样
			int max_function_num = (int)LuaApplicationEvent.Max;
			m_LuaFunctionTable = new LuaFunctionTable( m_LuaState.GetTable( name, true ), max_function_num );
			for ( int i = 0; i < ( int )max_function_num; ++i )
				m_LuaFunctionTable.SetMethod( i, ( ( LuaApplicationEvent )i ).ToString() );
			//设置下载界面的回调
			UpdateSystem.UpdateDefines.groupDownloadProgress = OnDownloadGroupProgress;
			//设置性能等级变化回调
			PerformanceInterface.OnPerformanceLevelChange = OnPerformanceLevelChange;
			// The flag is static, so it stays set after DestroyLuaReference.
			s_IsLuaReady = true;
		}

		#region ILuaReference

		//assign function
		[NoToLua]
		public void AttachLuaReference( LuaState state )
		{
			m_LuaState = state;
		}
		
		//all member dispose
		[NoToLua]
		public void DestroyLuaReference()
		{
			if ( m_LuaFunctionTable != null )
				m_LuaFunctionTable.Dispose();
			
			m_LuaFunctionTable = null;
			m_LuaState = null;
		}

		#endregion

		#region 回调From C++

		[NoToLua]
		private void OnDownloadGroupProgress( int groupID, int download )
		{
			// The handlers use m_LuaFunctionTable directly, so they rely on SetTable having
			// created it.
			m_LuaFunctionTable.Call<int,int>( (int)LuaApplicationEvent.onDownloadGroupProgress, groupID, download );
		}

		[NoToLua]
		private void OnPerformanceLevelChange(float fps)
		{
			m_LuaFunctionTable.Call<float>((int)LuaApplicationEvent.onPerformanceLevelChange, fps);
		}

		#endregion
	}
}
