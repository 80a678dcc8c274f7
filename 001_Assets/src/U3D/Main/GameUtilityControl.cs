/*
 * Tracks server time on the client. Recv_ServerTime stores the server's second count together with
 * two local clock readings: Unity's realtime since startup and UTC now. The getters add the
 * seconds elapsed since that receipt to estimate the current server time, and the uint casts
 * truncate the elapsed part to whole seconds. LeaveGameState resets all three stored values.
 */
using UnityEngine;
using System;
using GameLogic;
using NetWorkUnit;
using Protocols;
using UnityCommon;
using Helpers;

namespace GameState
{
	public class GameUtilityControl : Singleton<GameUtilityControl>, IGameStateListener
	{
		private static uint		ServerTime;
		private static float	ServerRecvTime;

        static private DateTime ServerRecvDateTime = DateTime.MinValue;

		public GameUtilityControl()
		{

		}

        public void StartupApplication()
		{
		    NetWorkUnit.NetworkManager.Instance.Register((byte)26, (byte)8, Recv_ServerTime);
		}

        public void EnterGameState()
        {
            Protocol_26.Protocol_5_send();
        }

        public void LeaveGameState()
        {
            ServerTime = 0;
            ServerRecvTime = 0f;
            ServerRecvDateTime = DateTime.MinValue;
        }
		public void QuitApplication()
		{

		}

		public static void Init()
		{
			NetWorkUnit.NetworkManager.Instance.Register((byte)26, (byte)8, Recv_ServerTime);
		}
		
		public static void Fini()
		{

		}

        #region Network
		public static void Recv_ServerTime(NetPacket np)
		{
			uint servertime, x;
			Protocols.Protocol_26.Protocol_8_recv(np, out servertime, out x);

			ServerTime = servertime;
			ServerRecvTime = Time.realtimeSinceStartup;
			ServerRecvDateTime = DateTime.UtcNow;

			Debug.Log("服务器时间>>>>>>>>" + GetServerTime());
		}
		#endregion

		/// <summary>
		/// Gives the seconds remaining until servertime. For example, with ServerTime 1000 received
		/// 30 s ago and servertime 1100, the result is 100 - 30 = 70. An earlier servertime wraps
		/// in the uint subtraction, turns negative in the int cast and is clamped to 0.
		/// </summary>
		public static int GetCoolDownTime(uint servertime)
		{
			uint diff = servertime - ServerTime;
			int cooldown = (int)diff - (int)(Time.realtimeSinceStartup - ServerRecvTime);
			if (cooldown < 0)
				return 0;
			return cooldown;
		}

		public static uint GetServerDiffTime(uint servertime)
		{
			return servertime - ServerTime + (uint)GetPassTime();
		}

        public static uint GetServerDiffDateTime(uint servertime)
        {
            return servertime - ServerTime + (uint)GetPassDateTime();
        }

        public static double GetPassDateTime()
        {
            return DateTime.UtcNow.Subtract(ServerRecvDateTime).TotalSeconds;
        }

		public static float GetPassTime()
		{
			return Time.realtimeSinceStartup - ServerRecvTime;
		}

		public static uint GetServerTimeInSecond()
		{
			return ServerTime + (uint)GetPassTime();
		}

        public static uint GetServerDateTimeInSecond()
        {
            return ServerTime + (uint)GetPassDateTime();
        }

		public static DateTime GetServerTime()
		{
			// A zero receipt time means no server time has arrived since startup or since the last
			// LeaveGameState, so local time is returned instead.
			if (ServerRecvTime == 0f)
			{
				return DateTime.Now;
			}
            return UnixHelper.ShortUnixTimeToDateTime(ServerTime + (uint)GetPassDateTime());
		}
	}
}
