/*
 * Singleton that owns two private, initially empty lists of locationStruct; its constructor does
 * nothing else.
 */
using System.Collections.Generic;
using GameLogic;
using NetWorkUnit;
using Protocols;
using UnityCommon;
using ConfigData;

namespace GameState
{
	public class MoveModel : Singleton<MoveModel>
	{
		private List<locationStruct> 	MoveChanged = new List<locationStruct>();

		private List<locationStruct>	KickBack = new List<locationStruct>();
		
		public MoveModel()
		{
		}
	}
}
