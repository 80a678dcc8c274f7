/*
 * Forwards every call to the MsgDispatcher singleton: SendMessage runs the handlers for a message
 * type at once, SendMessageDelay puts the message on the dispatcher's delay queue instead, and the
 * two listener methods add or remove a handler for a type.
 */
using UnityEngine;
using GameCore;
namespace Framework 
{
	public static class MessageInterface{
		public static void SendMessage(int type, params object[] parms){
			MsgDispatcher.Instance.Execute (type, parms);
		}
		
		/// <summary>
		/// Passes null, not an empty array, as the argument list.
		/// </summary>
		public static void SendMessage(int type){
			MsgDispatcher.Instance.Execute (type, null);
		}
		
		public static void SendMessageDelay(int type){
			MsgDispatcher.Instance.AddDelayEventQueue (type, null);
		}
	
		public static void SendMessageDelay(int type, params object[] parms){
			MsgDispatcher.Instance.AddDelayEventQueue (type, parms);
		}
		
		public static void AddEventListener(int type, MsgDispatcher.EventHandler eventHandle){
			MsgDispatcher.Instance.AddEvent (type, eventHandle);
		}
		
		public static void RemoveEventListener(int type, MsgDispatcher.EventHandler eventHandle){
			MsgDispatcher.Instance.RemoveEvent (type, eventHandle);
		}
	}
}
