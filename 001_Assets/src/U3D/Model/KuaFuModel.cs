/*
 * Holds a server id, address, port and key as public fields.
 */
using UnityEngine;
using UnityCommon;

namespace GameState
{
	public class KuaFuModel : Singleton<KuaFuModel>
	{
		public int _serverID;
		public string _ip;
		public int _port;
		public string _key;
		public KuaFuModel()
		{
		}
	}

}
