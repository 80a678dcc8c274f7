/*
 * MonoBehaviour with four Lua function-name slots, each reachable through one forwarding method
 * per argument type: int, Vector2, string and float. A UI event bound to, for example,
 * CallLuaFloat_2 calls the function named in functionName_2 on the VELNOZOWindowLua fetched in
 * Awake. Any number of types can share a slot, but they all reach the same Lua function.
 */
using UnityEngine;
using LuaInterface;

namespace Lua
{
	// 新增GUI响应事件, 都加在这里吧
	public class VELNOZOLuaEventGeneric : MonoBehaviour
	{
		/// <summary>
		/// Set only in Awake, so every forwarding method needs a VELNOZOWindowLua on the same
		/// GameObject.
		/// </summary>
		private VELNOZOWindowLua _target;

		//响应函数名称，每个函数注册一个回调，不要多注册
		public string functionName_0 = string.Empty;	
		/// <summary>
		/// The names default to empty strings and are set per instance, typically in the inspector.
		/// </summary>
		public string functionName_1 = string.Empty;	
		public string functionName_2 = string.Empty;	
		public string functionName_3 = string.Empty;	
	
		void Awake()
		{
			_target = GetComponent<VELNOZOWindowLua>();
		}

		#region int
		
		/// <summary>
		/// The suffix in each method name picks the field, so _0 always uses functionName_0, and so
		/// on for all four types.
		/// </summary>
		[NoToLua]
		public void CallLuaInt_0( int args )
		{
			_target.CallLuaInt( functionName_0, args );
		}
		
		[NoToLua]
		public void CallLuaInt_1( int args )
		{
			_target.CallLuaInt( functionName_1, args );
		}
		
		[NoToLua]
		public void CallLuaInt_2( int args )
		{
			_target.CallLuaInt( functionName_2, args );
		}
		
		[NoToLua]
		public void CallLuaInt_3( int args )
		{
			_target.CallLuaInt( functionName_3, args );
		}
		
		#endregion
			
		#region Vector2
		
		/// <summary>
		/// Vector2 arguments suit events such as scroll position changes.
		/// </summary>
		[NoToLua]
		public void CallLuaVector2_0( Vector2 args )
		{
			_target.CallLuaVector2( functionName_0, args );
		}
		
		[NoToLua]
		public void CallLuaVector2_1( Vector2 args )
		{
			_target.CallLuaVector2( functionName_1, args );
		}
		
		[NoToLua]
		public void CallLuaVector2_2( Vector2 args )
		{
			_target.CallLuaVector2( functionName_2, args );
		}
		
		[NoToLua]
		public void CallLuaVector2_3( Vector2 args )
		{
			_target.CallLuaVector2( functionName_3, args );
		}

		#endregion
		
		#region string

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaString_0( string args )
		{
			// Strings are passed through CallLuaString unchanged.
			_target.CallLuaString( functionName_0, args );
		}

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaString_1( string args )
		{
			_target.CallLuaString( functionName_1, args );
		}

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaString_2( string args )
		{
			_target.CallLuaString( functionName_2, args );
		}

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		public void CallLuaString_3( string args )
		{
			_target.CallLuaString( functionName_3, args );
		}
		
		#endregion
		
		#region float

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaFloat_0( float args )
		{
			// Float arguments use CallLuaFloat with the same slot mapping as the other types.
			_target.CallLuaFloat( functionName_0, args );
		}

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaFloat_1( float args )
		{
			_target.CallLuaFloat( functionName_1, args );
		}

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaFloat_2( float args )
		{
			_target.CallLuaFloat( functionName_2, args );
		}

		// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
		[NoToLua]
		public void CallLuaFloat_3( float args )
		{
			_target.CallLuaFloat( functionName_3, args );
		}
		
		#endregion
	}
}
