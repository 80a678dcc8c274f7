/*
 * Event delegate operation: None (the default), Add or Sub.
 */
using UnityEngine;
using UnityEngine.Events;
using Helpers;

namespace LuaInterface
{
    public enum EventOp
    {
        None,
        Add, //! 添加
        Sub  //! 减少
    }
}
