/*
 * Keeps static lists of battle pets and a group-AI flag. StartupApplication creates the three
 * per-row pet lists that FormationChanged indexes, so it must run first. FormationChanged pairs
 * those lists with the three FormationUnit rows. StartAI sets the flag and starts each listed pet.
 * Leaving a game mode or scene map clears the flag, and leaving the game state empties
 * mBattlePlayerPet.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic;
using NetWorkUnit;
using Protocols;
using UnityCommon;
using ActorSystem;

namespace GameState
{
	public class PetControl : Singleton<PetControl> ,IGameStateListener, IGameModeListener
	{
		public static List<PlayerPet> mBattlePlayerPet = new List<PlayerPet>();

		private static List<List<PlayerPet>> mBattlePetOfAttackType = new List<List<PlayerPet>>();

		public static bool IsStartAIAsGroup = false;
		
		public PetControl()
		{
	
			
		}
		
		#region Common
		
		public void StartupApplication()
		{
			// Adds three lists on every call, so a second call leaves six, and FormationChanged
			// still uses only the first three.
			for(int i=0; i<3; i++)
			{
				mBattlePetOfAttackType.Add (new List<PlayerPet>());
			}
		}
		
		public void EnterGameState()
		{
		}
		
		public void LeaveGameState()
		{
			mBattlePlayerPet.Clear();
		}
		
		public void QuitApplication()
		{
			
		}
		
		#endregion

		/**
		 * plist[0]后排
		 * plist[1]中排
		 * plist[2]前排
		 * */
		
		static public void FormationChanged(List<FormationUnit>[] plist)
		{	
			List<FormationUnit> front = plist[2];
			List<FormationUnit> middle = plist[1];
			List<FormationUnit> rear = plist[0];

			// Pet list indices run opposite to the row indices: pet list 2 is named rear and list
			// 0 front, while plist 0 is the rear row.
			List<PlayerPet> rearpet = mBattlePetOfAttackType[2];
			List<PlayerPet> middlepet = mBattlePetOfAttackType[1];
			List<PlayerPet> frontpet = mBattlePetOfAttackType[0];
			
			SetupFormationPos(rearpet, front, rear, middle);
			SetupFormationPos(middlepet, middle, rear, front);
			SetupFormationPos(frontpet, rear, middle, front);
		}
		
		public static void SetupFormationPos(List<PlayerPet> pets, List<FormationUnit> list0, List<FormationUnit> list1, List<FormationUnit> list2)
		{

			
		}
		
		//! 走队伍寻径
		static public void StartAI(string sname)
		{		
			IsStartAIAsGroup = true;

			for(int i = 0; i < mBattlePlayerPet.Count; ++i)
			{
				PlayerPet entity = mBattlePlayerPet[i];
				if(null != entity)
				{
					entity.StartAI(sname);
				}
				else
				{
					// A null slot is logged with its index and skipped, so the remaining pets
					// still start.
					Debug.LogWarningFormat("PlayerPet = null StartAI {0}", i);
				}
			}
		}

#region IGameModeListener
		public void EnterMode(IGameMode OldMode)
		{
			
		}
		public void LeaveMode(IGameMode NewMode)
		{
			IsStartAIAsGroup = false;
		}
		public bool IsDataReady()
		{
			return true;
		}
		public void EnterSceneMap(object param)
		{
			
		}
		
		public void LeaveSceneMap(object param)
		{
			IsStartAIAsGroup = false;
		}
		public void OnSceneLoadStart()
		{
		}
		
		public void OnSceneLoadFinish()
		{
		}
		#endregion
	}
}
