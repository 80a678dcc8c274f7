/*
 * Static skill facade called from script. It stores network request and response callbacks and
 * turns server skill records into SkillUsage objects on creatures. It sends player skill use
 * either straight to SkillControl or through scheduling, and forwards stop and cooldown updates.
 * Effect preloading shares one static list of id/flag entries and one coroutine. UnPreloadSkill
 * marks a creature's current skills false and PreloadSkill marks them true, then starts the
 * coroutine if none is running. The coroutine takes one entry from the front each second, loading
 * effects when the flag is true and releasing the cache when it is false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityCommon;
using GameState;
using EntityModule;
using GameLogic;
using SceneMap;
using ConfigData;
using LuaInterface;

namespace Framework
{
    public static class SkillInterface
    {
        //     4 字节 Skill_Use :   Int16      Skill_slot     ,UInt16      Skill_Use_id   
        //是否自动释放的技能的  
        public delegate void PlayerUserSkillRequest(int id);
        //        * 1, Player_Request_Use(Payload) // 请求技能释放.
        // 1 字节 Code(0 成功, 1技能ID非法，2装备技能ID，3动作不可执行, 4 不可对自身释放 5 不可空放 101 
        public delegate void PlayerUserSkillResponse(int id, int code);

        public delegate void EntityUserSkillRequest(long handle, int id);

        public delegate void EntityUserSkillResponse(long handle, int id, byte code);

        /// <summary>
        /// Each callback holds only the last delegate passed to its setter.
        /// </summary>
        internal static PlayerUserSkillRequest PlayerUserSkillRequestCallback = null;
        internal static PlayerUserSkillResponse PlayerUserSkillResponseCallback = null;
        internal static EntityUserSkillRequest EntityUserSkillRequestCallback = null;
        internal static EntityUserSkillResponse EntityUserSkillResponseCallback = null;

		public static void SetPlayerUserSkillRequest( PlayerUserSkillRequest cb )
		{
			PlayerUserSkillRequestCallback = cb;
		}

		public static void SetPlayerUserSkillResponse( PlayerUserSkillResponse cb )
		{
			PlayerUserSkillResponseCallback = cb;
		}
		
		
		public static void SetEntityUserSkillRequest( EntityUserSkillRequest cb )
		{
			EntityUserSkillRequestCallback = cb;
		}

		public static void SetEntityUserSkillResponse( EntityUserSkillResponse cb )
		{
			EntityUserSkillResponseCallback = cb;
		}

		public static void InitWithNetSkillList(object[] data, int refresh)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			if(!PlayerAvatarControl.HasPlayer) return;

			SkillModule module = player_creature.mSkillModule;
			// Marking the old skill set before the reload and the new set after it means, for old
			// skills {1,2} and new {2,3}, entries end as 1 false, 2 true and 3 true.
			UnPreloadSkill( player_creature );
			player_creature.InitWithNetSkillList(data, (SkillInitFlag)refresh);
			PreloadSkill( player_creature );
		}
		
		public static void SetNormalAttack(int[] input)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			if(!PlayerAvatarControl.HasPlayer) return;

			SkillModel model = Singleton<SkillModel>.Instance();
			List<int> list = model.NormalAttackIDs;
			list = new List<int>();
			for (int i = 0; i < input.Length; i++)
			{
				list.Add(input[i]);
			}
			// The IDs reach InitNormalAttack in input order.
			player_creature.InitNormalAttack(list);
		}

		[NoToLua]
		public static SkillControl.SkillUsage UpdateSkill(object[] input , bool add)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;

			SkillControl.SkillUsage usage = UpdateEntitySkill(player_creature, input);
			// The player's skill module is reinitialised only when a usage was created.
			if (usage != null) player_creature.mSkillModule.Initialize();
			return usage;
		}
            

		
		public static void InitWithNetSkillList(GameLogic.Creature creature , object[] input, int refresh)
		{
			creature.InitWithNetSkillList( input, (SkillInitFlag)refresh );
		}

		public static SkillControl.SkillUsage UpdateEntitySkill(GameLogic.Creature creature, object[] input)
		{
			GameLogic.Creature creature_mgr = creature;
			// Indices 0 to 8 are required and index 9, the unified cooldown, is optional. A
			// shorter array throws IndexOutOfRangeException, and a value Convert cannot handle
			// throws too.
			Int16 skillSlot = System.Convert.ToInt16( input[0] );
			UInt16 dataID = System.Convert.ToUInt16( input[1] );
			byte level = System.Convert.ToByte( input[2] );
			int cd = System.Convert.ToInt32( input[3] );
			int lastUseTime = System.Convert.ToInt32( input[4] );
			int cdGroup = System.Convert.ToInt32( input[5] );
			int type = System.Convert.ToInt32( input[6] );
			int targetType = System.Convert.ToInt32( input[7] );
			int priority = System.Convert.ToInt32( input[8] );
			int unifyCD = 0;
            if (input.Length >= 10)
				unifyCD = System.Convert.ToInt32(input[9]);
			SkillSlotType type_slot = (SkillSlotType)skillSlot;
			SkillControl.SkillUsage usage = null;
			// Any slot type not listed leaves usage null, so null is returned with no further
			// setup.
			switch (type_slot)
			{
					
			case SkillSlotType.eAttack:
				usage = creature.SetupSkillUsage( dataID, level, unifyCD, cdGroup != 0 , type_slot);
				usage.group = targetType;
				break;
			case SkillSlotType.eTeleport:
				usage = creature.SetupSkillUsage( dataID, level, unifyCD, cdGroup != 0 , type_slot);
				usage.group = targetType;
				break;
			case SkillSlotType.eSkill:
			case SkillSlotType.eSpecial:
			case SkillSlotType.eAwakeEnter:
	            usage = creature.SetupSkillUsage( dataID, level, unifyCD, cdGroup != 0 , type_slot);
				usage.group = targetType;
				break;
			}

			if (usage != null)
			{
				skillconfig skill_config = Singleton<SkillModel>.Instance().GetSkill( dataID, true );
				if(cd > 0)
				{
					// With unifyCD 1000 and cd 400, lastUse is 0.6 and LastUseTime becomes now
					// minus 0.6. With unifyCD 0 and cd 400, it becomes now plus 0.4.
					float lastUse = unifyCD * 0.001f - cd * 0.001f;
					usage.LastUseTime = Time.unscaledTime - lastUse;
				}

				///释放目标类型：0.需要锁定 1.不指定目标 2.不覆盖指定目标
				if( type > 0 )
					usage.type = (SkillControl.SkillType)type;

				///优先级近战0前近战1后近战2远程3自身技能
				if( priority > 0 )
					usage.priority = priority;
			}
			return usage;
		}

		public static void CleanupSkill()
		{
			Singleton<SkillControl>.Instance().LeaveGameState();
		}

		/// <summary>
		/// Uses the skill slot.
		/// </summary>
		/// <returns>0 if used now, 1 if scheduled, -1 on failure.</returns>
		/// <param name="id">Identifier.</param>
		public static int PlayerUseSkillSlot(int id, bool breakCurrentAI)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			SkillControl.SkillUsage usage = player_creature.FindUsableSkill( id );
			if( usage == null ) return -1;

			bool scheduled;
			int modulaRunningType = player_creature.HasAIModuleRunning();
			// Without breakCurrentAI, running types 2 and 0 both schedule the skill and return 1
			// or -1. Any other type, or breakCurrentAI true, uses it at once and returns 0 or -1.
			if (!breakCurrentAI && modulaRunningType == 2)
            {
                scheduled = PlayerScheduleUseSkillSlot(id);
                if(scheduled)
                    return 1;
                else
                    return -1;
            }
            else if (!breakCurrentAI && modulaRunningType == 0)
			{
				scheduled = PlayerScheduleUseSkillSlot(id);
                if (scheduled)
					return 1;
				else
					return -1;
			}
			else
			{
				scheduled = SkillControl.PlayerUseSkillSlot(usage, player_creature);
				
				if (scheduled) return 0;
				return -1;
			}
		}

		public static bool PlayerScheduleUseSkillSlot(int id)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			SkillControl.SkillUsage usage = player_creature.FindUsableSkill( id );
			if( usage == null ) return false;

			// true is returned once the usage is found, whatever ScheduleUseSkillSlot does with
			// it.
			SkillControl.ScheduleUseSkillSlot( usage, player_creature );
			return true;
		}

		public static void StopPlayerSkill(int id)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			StopCreatureSkill(player_creature, id);
		}

		public static void StopCreatureSkill(GameLogic.Creature creature, int id)
		{
			SkillControl.StopCreatureSkill( creature, id );
		}

		public static void UpdatePlayerCD(int id, float time, bool withCommonCD)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			UpdateCreatureCD(player_creature, id, time, withCommonCD);
		}

		public static void UpdateCreatureCD(GameLogic.Creature creature, int id, float time, bool withCommonCD)
		{
			// A negative time means now, using unscaled time.
			if(time < 0)
				time = Time.unscaledTime;
			creature.OnSkillUse_END(id, time, withCommonCD);
		}
		
		//设置玩家通过按键释放技能的顺序
		public static void PlayerSetSkillUserOrder(int[] order , int orderIndex)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			player_creature.SetUseSkillInOrder( order , orderIndex );
		}
		
		//设置玩家通过按键释放技能的顺序
		public static void PlayerSetSkillUserOrderIndex(int orderIndex)
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			player_creature.SetUseSkillInOrderIndex( orderIndex );
		}

		/// <summary>
		/// Each skill ID appears at most once, because both marking methods overwrite an existing
		/// entry instead of adding another.
		/// </summary>
		private static List<SkillEffectFlag> s_SkillEffectPreload = new List<SkillEffectFlag>();
		struct SkillEffectFlag
		{
			public int id;
			public bool flag;
		}
		static UnityEngine.Coroutine sSkillPreloadCoroutine;

		public static void StopPreload()
		{
			// Entries not yet handled stay in the list, and the next PreloadSkill starts a new
			// coroutine that continues with them.
			if (sSkillPreloadCoroutine != null)
			{
				GameModeManager.Instance.StopCoroutine( sSkillPreloadCoroutine );
				sSkillPreloadCoroutine = null;
			}
		}

		public static void UnPreloadSkill( GameLogic.Creature cc )
		{
			// A creature without a skill module adds no entries here.
			if (cc.mSkillModule == null) return;

			foreach( var pair in cc.mSkillModule.SkillUseInfo )
			{
				int index = -1;
				for( int i = 0; i < s_SkillEffectPreload.Count; i++ )
				{
					if( s_SkillEffectPreload[i].id == pair.Key )
					{
						index = i;
						break;
					}
				}

				if (index == -1)
				{
					s_SkillEffectPreload.Add( new SkillEffectFlag() { id = pair.Key, flag = false } );
				}
				else
				{
					s_SkillEffectPreload[index] = new SkillEffectFlag() { id = pair.Key, flag = false };
				}
			}
		}

		public static void PreloadSkill( GameLogic.Creature cc )
		{
			foreach (var pair in cc.mSkillModule.SkillUseInfo)
			{
				int index = -1;
				for( int i = 0; i < s_SkillEffectPreload.Count; i++ )
				{
					if( s_SkillEffectPreload[i].id == pair.Key )
					{
						index = i;
						break;
					}
				}

				if( index == -1 )
				{
					s_SkillEffectPreload.Add( new SkillEffectFlag() { id = pair.Key, flag = true } );
				}
				else
				{
					s_SkillEffectPreload[index] = new SkillEffectFlag() { id = pair.Key, flag = true };
				}
			}

			// Only one coroutine runs at a time; entries added while it runs are picked up by its
			// loop.
			if (sSkillPreloadCoroutine == null)
				sSkillPreloadCoroutine = GameModeManager.Instance.StartCoroutine( DOPreloadSkill() );
		}

		static System.Collections.IEnumerator DOPreloadSkill()
		{
			// The front entry is handled first, then a one-second wait. Five entries are handled
			// at about 0 to 4 seconds and the loop ends near 5 seconds.
			while (s_SkillEffectPreload.Count > 0)
			{
				if( s_SkillEffectPreload[0].flag )
				{
					SkillControl.PreLoadSkillEffects( s_SkillEffectPreload[0].id );
				}
				else
				{
					SkillControl.SetSkillEffectCache( s_SkillEffectPreload[0].id, false );
				}
				s_SkillEffectPreload.RemoveAt( 0 );
				yield return new WaitForSeconds( 1f );
			}
			// Clearing the handle lets the next PreloadSkill start a new coroutine.
			sSkillPreloadCoroutine = null;
		}

		#region [周年特效 这可能是临时接口 因为会有编队功能]

		//input 必须是指定格式
		public static void UpdateWithNetSkillList( object[] data )
		{
			PlayerAvatar player_creature = PlayerAvatarControl.PlayerAvatar;
			if (!PlayerAvatarControl.HasPlayer) return;

			SkillModule module = player_creature.mSkillModule;
			UnPreloadSkill( player_creature );
			// Same unmark, reload and mark order as InitWithNetSkillList, but with no refresh
			// flag.
			player_creature.UpdateWithNetSkillList( data );
			PreloadSkill( player_creature );
		}

		#endregion
    }
}
