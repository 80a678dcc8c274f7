/*
 * MonoBehaviour that passes UI events from its GameObject to Lua: input field value change, input
 * field end edit and scroll rect value change. Each handler calls the Lua function named in the
 * matching public string field on the VELNOZOWindowLua cached in Awake.
 */
using UnityEngine;
using LuaInterface;

namespace Lua
{
		// 新增GUI响应事件, 都加在这里吧
		public class VELNOZOLuaEvent : MonoBehaviour
		{
				private VELNOZOWindowLua _target;

				void Awake()
				{
						// GetComponent returns null when the component is absent, and the handlers
						// would then throw NullReferenceException.
						_target = GetComponent<VELNOZOWindowLua>();
				}

				// luavm的输出参数暂时无法使用ref用法，因此需要用协议做填充才可以
				[NoToLua]
				public void InputFieldOnValueChange(string args)
				{
						_target.CallLuaString(InputFieldOnValueChangeFunc, args);
				}

				[NoToLua]
				public void InputFieldOnEndEdit(string args)
				{
						_target.CallLuaString(InputFieldOnEndEditFunc, args);
				}

		[NoToLua]
		public void ScrollRectOnValueChange( Vector2 args )
		{
			_target.CallLuaVector2( ScrollRectOnValueChangeFunc, args );
		}

				///////////////////////////////////////////////////////////////////
				// 可以登记多个lua回调函数, 但是可能只有一个用位置
		public string InputFieldOnValueChangeFunc = "InputFieldOnValueChangeFunc";
		public string InputFieldOnEndEditFunc = "InputFieldOnEndEditFunc";

		/// <summary>
		/// Unlike the other two fields, this default name lacks the Func suffix.
		/// </summary>
		public string ScrollRectOnValueChangeFunc = "ScrollRectOnValueChange";
		}
}
