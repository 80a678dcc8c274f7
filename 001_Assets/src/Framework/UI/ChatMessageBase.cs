/*
 * Abstract RefObject base for chat messages, holding a message type, an id and a static guid
 * shared by all instances that starts at 0.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;
using ChatCommon;
using DG.Tweening;

namespace Framework
{
    public abstract class  ChatMessageBase : RefObject
    {
        [LuaInterface.NoToLua]
        public eChatMessageType _msgType;
        [LuaInterface.NoToLua]
        public uint id;

        [LuaInterface.NoToLua]
        public static uint guid = 0;
    }
}
