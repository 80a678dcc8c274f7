/*
 * Decides how the main player sees other players under the current PK mode. MainPlayerChangePkMode
 * stores the mode and rewrites the camp value of each avatar entity in EntityManager, using one
 * private setter per mode. GetCampType applies the same per-mode rule to a single target without
 * changing it. The two switches and the setters must change together when a mode is added or
 * altered. The camps used are friendly, neutral and foe.
 */
using System;
using System.Collections.Generic;
using GameLogic;
using ConfigData;
using NetWorkUnit;

namespace GameState
{
	public static class PKModeControl
	{
		/// <summary>
		/// Holds the enum's default value until MainPlayerChangePkMode is first called; GetCampType
		/// reads it.
		/// </summary>
		private static ePKMode   _mainPlayerPKMode;

		/// <summary>
		/// 设置pk值
		/// </summary>
		/// <param name="mode"></param>
		/// <returns>List<1：玩家的阵营 2： 颜色更改（读表技能目标）></returns>
		public static int MainPlayerChangePkMode(ePKMode mode)
		{
			// The mode is stored before the switch, so it changes even when a setter returns early
			// for lack of a player. Every path, including an unlisted mode, returns
			// CampPlayerFriendlyValue.
			_mainPlayerPKMode = mode;
			switch(mode)
			{
			case ConfigData.ePKMode.FRIENDLY:
				// FRIENDLY and HOSTILE give all avatars one camp and do not need a main player.
				SetOtherPlayerCamp(ConfigData.EntityDefines.CampPlayerFriendlyValue);
				return EntityDefines.CampPlayerFriendlyValue;
				
			case ConfigData.ePKMode.TEAM:
				SetTeamModeOhterPlayerCamp();
				return EntityDefines.CampPlayerFriendlyValue;
				
			case ConfigData.ePKMode.HOSTILE:
				SetOtherPlayerCamp(ConfigData.EntityDefines.CampPlayerFoeValue);
				return EntityDefines.CampPlayerFriendlyValue;
				
				
			case ConfigData.ePKMode.GUILD:
				SetGuildModeOtherPlayerCamp();
				return EntityDefines.CampPlayerFriendlyValue;
				
			case ConfigData.ePKMode.GoodAndEvil:
				SetGoodAndEvilOtherPlayerCamp();
				return EntityDefines.CampPlayerFriendlyValue;
				
			case ConfigData.ePKMode.SERVER:
				SetServerOtherPlayerCamp();
				return EntityDefines.CampPlayerFriendlyValue;
			case ConfigData.ePKMode.STANDPOINTMODE:
				SetStandPointOtherPlayerCamp();
				return EntityDefines.CampPlayerFriendlyValue;
			}
			
			return EntityDefines.CampPlayerFriendlyValue;
		}
		
		/// <summary>
		/// 主玩家判定其他玩家阵营
		/// </summary>
		/// <param name="tar"></param>
		/// <returns></returns>
		public static int GetCampType(Avatar tar)
		{
			// With no main player, every target is judged a foe, whatever the mode.
			if(!PlayerAvatarControl.HasPlayer)
			{
				return EntityDefines.CampPlayerFoeValue;
			}
			
			Avatar player = PlayerAvatarControl.PlayerAvatar;
			
			switch(_mainPlayerPKMode)
			{
			case ConfigData.ePKMode.FRIENDLY:
				return EntityDefines.CampPlayerFriendlyValue;
				
			case ConfigData.ePKMode.TEAM:
				if(EntityDefines.IsSameTeam(player, tar))
				{
					return EntityDefines.CampNeutralValue;
				}
				else
				{
					return EntityDefines.CampPlayerFoeValue;
				}
				
			// Team membership also counts here, so a teammate from another guild is neutral.
			case ConfigData.ePKMode.GUILD:
				if(EntityDefines.IsSameGuild(player, tar) || EntityDefines.IsSameTeam(player, tar))
				{
					
					return EntityDefines.CampNeutralValue;
				}
				else
				{
					return EntityDefines.CampPlayerFoeValue;
				}
				
			// Only the target's own name state matters: a gray or red name is a foe, and anyone
			// else is neutral.
			case ConfigData.ePKMode.GoodAndEvil:
				if(EntityDefines.IsGrayName(tar) || EntityDefines.IsRedName(tar))
				{
					
					return EntityDefines.CampPlayerFoeValue;
				}
				else
				{
					return EntityDefines.CampNeutralValue;
				}
				
			case ConfigData.ePKMode.SERVER:
				if(EntityDefines.IsSameServer(player, tar))
				{
					return EntityDefines.CampNeutralValue;
				}
				else
				{
					return EntityDefines.CampPlayerFoeValue;
				}
			case ConfigData.ePKMode.STANDPOINTMODE:
				if(EntityDefines.IsSameStandPoint(player, tar))
				{
					return EntityDefines.CampNeutralValue;
				}
				else
				{
					return EntityDefines.CampPlayerFoeValue;
				}
				
			case ConfigData.ePKMode.HOSTILE:
				return EntityDefines.CampPlayerFoeValue;
			}
			
			// An unlisted mode falls back to foe here. MainPlayerChangePkMode instead returns
			// friendly and changes no entity.
			return EntityDefines.CampPlayerFoeValue;
			
		}
		
		//改变场景所有玩家的阵营
		private static void SetOtherPlayerCamp (int camp)
		{
			// Only entities whose EntityType is ENTITY_TYPE_AVATAR change; entities of other types
			// keep their camp.
			Dictionary<Int64, Creature> entities = EntityManager.Instance.Entities;
			foreach(KeyValuePair<Int64, Creature> ent in entities)
			{
				Creature entity = ent.Value;
				
				//! 玩家类型
				if(entity.EntityType == eEntityType.ENTITY_TYPE_AVATAR)
				{
					entity.SetCampValue(camp);
				}
			}
		}
		
		//切换成组队模式
		private static void SetTeamModeOhterPlayerCamp()
		{
			// Without a main player, no entity is touched, so camps from the previous mode stay.
			if(!PlayerAvatarControl.HasPlayer)
			{
				return ;
			}
			
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			
			Dictionary<Int64, Creature> entities = EntityManager.Instance.Entities;
			foreach(KeyValuePair<Int64, Creature> ent in entities)
			{
				Creature creature = ent.Value;
				
				//! 玩家类型
				if(creature.EntityType == eEntityType.ENTITY_TYPE_AVATAR)
				{
					// Relies on avatar-typed entities being Avatar instances.
					Avatar entity = creature as Avatar;
					if(EntityDefines.IsSameTeam(player, entity))
					{
						
						entity.SetCampValue(EntityDefines.CampNeutralValue);
					}
					else
					{
						entity.SetCampValue(EntityDefines.CampPlayerFoeValue);
					}
				}
			}
		}
		
		//切换成工会模型
		private static void SetGuildModeOtherPlayerCamp()
		{
			if(!PlayerAvatarControl.HasPlayer)
			{
				return ;
			}
			
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			
			Dictionary<Int64, Creature> entities = EntityManager.Instance.Entities;
			foreach(KeyValuePair<Int64, Creature> ent in entities)
			{
				Creature creature = ent.Value;
				
				//! 玩家类型
				if(creature.EntityType == eEntityType.ENTITY_TYPE_AVATAR)
				{
					Avatar entity = creature as Avatar;
					// Follows the same rule as the GUILD case in GetCampType: same guild or same
					// team is neutral, and everyone else is a foe.
					if(EntityDefines.IsSameGuild(player, entity) || EntityDefines.IsSameTeam(player, entity))
					{
						
						entity.SetCampValue(EntityDefines.CampNeutralValue);
					}
					else
					{
						entity.SetCampValue(EntityDefines.CampPlayerFoeValue);
					}
				}
			}
		}
		
		//切换成善恶模式
		private static void SetGoodAndEvilOtherPlayerCamp ()
		{
			
			// Unlike the other relation-based setters, this one has no player check; it reads only
			// each avatar's own name state.
			Dictionary<Int64, Creature> entities = EntityManager.Instance.Entities;
			foreach(KeyValuePair<Int64, Creature> ent in entities)
			{
				Creature creature = ent.Value;
				
				//! 玩家类型
				if(creature.EntityType == eEntityType.ENTITY_TYPE_AVATAR)
				{
					Avatar entity = creature as Avatar;
					if(EntityDefines.IsGrayName(entity) || EntityDefines.IsRedName(entity))
					{
						entity.SetCampValue(EntityDefines.CampPlayerFoeValue);
					}
					else
					{
						entity.SetCampValue(EntityDefines.CampNeutralValue);
					}
				}
			}
		}
		
		//切换成阵营模式
		private static void SetStandPointOtherPlayerCamp ()
		{
			if(!PlayerAvatarControl.HasPlayer)
			{
				return ;
			}
			
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			
			Dictionary<Int64, Creature> entities = EntityManager.Instance.Entities;
			foreach(KeyValuePair<Int64, Creature> ent in entities)
			{
				Creature creature = ent.Value;
				
				//! 玩家类型
				if(creature.EntityType == eEntityType.ENTITY_TYPE_AVATAR)
				{
					Avatar entity = creature as Avatar;
					// Same standpoint as the main player gives neutral and anything else gives
					// foe, matching the STANDPOINTMODE case of GetCampType.
					if(EntityDefines.IsSameStandPoint(player, entity))
					{
						entity.SetCampValue(EntityDefines.CampNeutralValue);
					}
					else
					{
						entity.SetCampValue(EntityDefines.CampPlayerFoeValue);
					}
				}
			}
		}
		
		//切换成服务器模式
		private static void SetServerOtherPlayerCamp ()
		{
			if(!PlayerAvatarControl.HasPlayer)
			{
				return ;
			}
			
			PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			
			Dictionary<Int64, Creature> entities = EntityManager.Instance.Entities;
			foreach(KeyValuePair<Int64, Creature> ent in entities)
			{
				Creature creature = ent.Value;
				
				//! 玩家类型
				if(creature.EntityType == eEntityType.ENTITY_TYPE_AVATAR)
				{
					
					Avatar entity = creature as Avatar;
					// Same server as the main player gives neutral and anything else gives foe.
					if(EntityDefines.IsSameServer(player, entity))
					{
						entity.SetCampValue(EntityDefines.CampNeutralValue);
					}
					else
					{
						entity.SetCampValue(EntityDefines.CampPlayerFoeValue);
					}
				}
			}
		}		
	}
}
