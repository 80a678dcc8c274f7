/*
 * Gives scripts one flat surface over the game's subsystems. Most methods are static and forward
 * to the player avatar, entity manager, skill control, message tips, sound, map, camera, local
 * storage and HUD configuration; members marked NoToLuaAttribute are kept out of the Lua binding.
 * StartupApplication registers network handlers that decode server packets for movement, death,
 * removal, attributes, obstacles, names and latency, and apply them to entities looked up by
 * handle. Server coordinates arrive as integer centimetres and are scaled to metres with
 * CMETER_TO_METER before they reach entities. A latency loop driven by TimeoutCheckTick shares
 * WaitingForResponse and the send-time fields with Recv_Lantency and the game-state callbacks to
 * decide when to ping and when to report a socket timeout.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;

using UnityCommon;
using NetWorkUnit;
using Cameras;
using Helpers;
using GameState;
using ConfigData;
using GameCore;
using Protocols;
using SceneMap;

using LuaInterface;

namespace Framework
{

	/// <summary>
	/// Reached through the UnityCommon singleton. The instance holds only EntityEventListeners and
	/// the game-state callbacks; nearly everything else is static.
	/// </summary>
	public class GameInterface : UnityCommon.Singleton<GameInterface>, UnityCommon.IGameStateListener
	{
		/// <summary>
		/// Server packets give x and z as integer centimetres, so multiplying by this turns 250
		/// into 2.5 metres.
		/// </summary>
		[NoToLuaAttribute]
		public const float CMETER_TO_METER = 0.01f;
		/// <summary>
		/// The inverse scale, so 2.5 metres becomes 250.
		/// </summary>
		[NoToLuaAttribute]
		public const float METER_TO_CMETER = 100f;
		public static float CantWalkNotifyCD = 3f;
		
		/// <summary>
		/// Each of the four hooks holds one delegate. A setter replaces any earlier delegate, and
		/// passing null clears it.
		/// </summary>
		internal static GameInterface.PlayerUserSkillRequest PlayerUserSkillRequestCallback = null;
		internal static GameInterface.PlayerUserSkillResponse PlayerUserSkillResponseCallback = null;
		internal static GameInterface.EntityUserSkillRequest EntityUserSkillRequestCallback = null;
		internal static GameInterface.EntityUserSkillResponse EntityUserSkillResponseCallback = null;
		
		private static bool bIsInited;
		
		/// <summary>
		/// Keyed by entity handle. Each entry is a separate entity_attr built by
		/// AddEntityEventListener that only fans attribute changes out to script callbacks, apart
		/// from the entity's own attribute object.
		/// </summary>
		internal Dictionary<long, entity_attr> EntityEventListeners = new Dictionary<long, entity_attr>();
		
		public GameInterface()
		{
		}
		
		[NoToLuaAttribute]
		public void StartupApplication()
		{
			// Handlers must be registered before packets arrive, so network registration runs
			// first. Then comes the map-load listener that QuitApplication removes, then pet
			// startup.
			StartupApplicationNetwork();
			
			MsgDispatcher.AddEventListener(GlobalEventType.ON_MAP_LOAD_FINISH, OnMessageMapLoadFinish);

			PetInterface.StartupApplication();
		}
		
		public delegate void PlayerUserSkillRequest(int id);
		public delegate void PlayerUserSkillResponse(int id, int code);
		public delegate void EntityUserSkillRequest(long handle, int id);
		public delegate void EntityUserSkillResponse(long handle, int id, byte code);
		
		public static void SetPlayerUserSkillRequest(PlayerUserSkillRequest cb)
		{
			PlayerUserSkillRequestCallback = cb;
		}
		
		public static void SetPlayerUserSkillResponse(PlayerUserSkillResponse cb)
		{
			PlayerUserSkillResponseCallback = cb;
		}
		
		public static void SetEntityUserSkillRequest(EntityUserSkillRequest cb)
		{
			EntityUserSkillRequestCallback = cb;
		}
		
		public static void SetEntityUserSkillResponse(EntityUserSkillResponse cb)
		{
			EntityUserSkillResponseCallback = cb;
		}
		
		public void LeaveGameState()
		{
			// Runs when the game state ends. It drops every per-handle listener with its
			// callbacks, and clears the pending-ping flag so the next Req_Latency sends a fresh
			// ping instead of judging a stale one.
			EntityEventListeners.Clear();
			WaitingForResponse = false;
		}
		
		[NoToLuaAttribute]
		public void EnterGameState()
		{
			// With no ping outstanding, the first Req_Latency in the new state sends at once.
			WaitingForResponse = false;
		}
		
		[NoToLuaAttribute]
		public void QuitApplication()
		{
			// Undoes the registration made in StartupApplication.
			MsgDispatcher.RemoveEventListener(GlobalEventType.ON_MAP_LOAD_FINISH, OnMessageMapLoadFinish);
		}
		
		/// <summary>
		/// Returns 0 when there is no player, the same value the handle lookups below use for no
		/// match.
		/// </summary>
		public static long GetPlayerLockedHandle()
		{
			if (!PlayerAvatarControl.HasPlayer)
			{
				return 0;
			}
			return PlayerAvatarControl.PlayerAvatar.CurrentTargetHandle;
		}
		
		/// <summary>
		/// Does nothing when there is no player. postMessage goes unchanged to SetCurrentTarget
		/// through the GameLogic.SceneObject view of the avatar.
		/// </summary>
		public static void SetPlayerLockedHandle(long t, bool postMessage)
		{
			if (!PlayerAvatarControl.HasPlayer)
			{
				return;
			}
			((GameLogic.SceneObject)PlayerAvatarControl.PlayerAvatar).SetCurrentTarget(t, postMessage);
		}
		
		//return entity,sqr distance
		public static GameLogic.Creature Player_FindClosestEntity(int typo, float sqrDistance, out float distance)
		{
			// Without a player, distance is set to 0 because an out parameter must be assigned on
			// every path.
			if (!PlayerAvatarControl.HasPlayer)
			{
				distance = 0;
				return null;
			}
			GameLogic.Creature foundEntity = GameLogic.EntityManager.Instance.FindClosestEntity(PlayerAvatarControl.PlayerAvatar.Handle, (int)typo, sqrDistance, out distance);
			return foundEntity;
		}

		/// <summary>
		/// Runs the same search as Player_FindClosestEntity but turns a miss into handle 0L.
		/// </summary>
		public static long Player_FindClosestEntityHandle(int typo, float sqrDistance, out float distance)
		{
			if (!PlayerAvatarControl.HasPlayer)
			{
				distance = 0;
				return 0L;
			}
			GameLogic.Creature foundEntity = GameLogic.EntityManager.Instance.FindClosestEntity(PlayerAvatarControl.PlayerAvatar.Handle, (int)typo, sqrDistance, out distance);
			if (foundEntity == null)
			{
				return 0L;
			}
			return foundEntity.Handle;
		}
		
		//return entity,sqr distance
		public static GameLogic.Creature Player_FindClosestEntityByType(int typo, float sqrDistance, out float distance)
		{
			// Searches through FindClosestEntityByType rather than FindClosestEntity, with the
			// player's handle as the origin.
			if (!PlayerAvatarControl.HasPlayer)
			{
				distance = 0;
				return null;
			}
			return EntityManager_FindClosestEntityByType(PlayerAvatarControl.PlayerAvatar.Handle, typo, sqrDistance, out distance);
		}

		public static long Player_FindClosestEntityHandleByType(int typo, float sqrDistance, out float distance)
		{
			if (!PlayerAvatarControl.HasPlayer)
			{
				distance = 0;
				return 0L;
			}
			return EntityManager_FindClosestEntityHandleByType(PlayerAvatarControl.PlayerAvatar.Handle, typo, sqrDistance, out distance);
		}
		
		/// <summary>
		/// These entity-manager wrappers accept any origin handle. The Handle variants turn a null
		/// result into 0L, so scripts get a number either way.
		/// </summary>
		public static GameLogic.Creature EntityManager_FindClosestEntity(long handle, int typo, float sqrDistance, out float distance)
		{
			GameLogic.Creature foundEntity =  GameLogic.EntityManager.Instance.FindClosestEntity(handle, typo, sqrDistance, out distance);
			return foundEntity;			
		}
		
		public static long EntityManager_FindClosestEntityHandle(long handle, int typo, float sqrDistance, out float distance)
		{
			GameLogic.Creature foundEntity =  GameLogic.EntityManager.Instance.FindClosestEntity(handle, typo, sqrDistance, out distance);
			if (foundEntity == null)
			{
				return 0L;
			}
			return foundEntity.Handle;			
		}
		
		public static long EntityManager_FindClosestEntityHandleByType(long handle, int type, float sqrDistance, out float distance)
		{
			GameLogic.Creature foundEntity =  GameLogic.EntityManager.Instance.FindClosestEntityByType(handle, type, sqrDistance, out distance);
			if (foundEntity != null)
			{
				return foundEntity.Handle;
			}
			return 0L;
		}

		public static GameLogic.Creature EntityManager_FindClosestEntityByType(long handle, int type, float sqrDistance, out float distance)
		{
			GameLogic.Creature foundEntity =  GameLogic.EntityManager.Instance.FindClosestEntityByType (handle, type, sqrDistance, out distance) ;
			return foundEntity;
		}
		
		public static void EntityManager_KillAllEntities()
		{
			GameLogic.EntityManager.Instance.KillAllEntities();
		}
		
		/// <summary>
		/// Checks only the GameObject itself for a Creature component; an object without one gives
		/// 0L.
		/// </summary>
		public static long GetSceneObjectHandleFromGameObject(GameObject go)
		{
			GameLogic.Creature creature = go.GetComponent<GameLogic.Creature>();
			if ( creature == null )
				return 0L;
			return creature.Handle;
		}
		
		public static int GetGameObjectLayer(GameObject go)
		{
			return go.layer;
		}
		
		public static void InitWithNetSkillList (object[] data)
		{
			// Without a player avatar the list is ignored. Otherwise it goes to the overload that
			// initialises with SkillInitFlag.eInital.
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			if (player == null)
			{
				return;
			}
			
			InitWithNetSkillList(player, data);
		}
		
		public static void SetNormalAttack(int[] input)
		{
			// With no player nothing happens. Otherwise the input array is copied element by
			// element into a new list that goes to the player's InitNormalAttack.
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			if (player == null)
			{
				return;
			}
			
			SkillModel sm = UnityCommon.Singleton<SkillModel>.Instance();
			List<int> list = sm.NormalAttackIDs;
			list = new List<int>();
			
			for (int i = 0; i < input.Length; ++i)
			{
				list.Add(input[i]);
			}
			
			player.InitNormalAttack(list);
		}
		
		/// <summary>
		/// Input is a positional array: slot, skill ID, level, remaining cooldown in milliseconds,
		/// enable flag, energy flag, type, group and priority at indices 0 to 8. Each is converted
		/// with Convert, so boxed numbers of any numeric type are accepted.
		/// </summary>
		public static SkillControl.SkillUsage  UpdateEntitySkill (GameLogic.Creature creature, object[] input)
		{
			GameLogic.Creature actor = creature;
			short slot = Convert.ToInt16(input[0]);
			ushort ID = Convert.ToUInt16(input[1]);
			byte level = Convert.ToByte(input[2]);
			int cdLeftTime = Convert.ToInt32(input[3]);
			int enable = Convert.ToInt32(input[4]);
			int provideEnergy = Convert.ToInt32(input[5]);
			int type = Convert.ToInt32(input[6]);
			
			int group = Convert.ToInt32(input[7]);
			int priority = Convert.ToInt32(input[8]);
			
			// A slot other than eAttack, eTeleport, eSkill or eSpecial leaves n null, so the
			// method returns null and applies no cooldown, type or priority. Every handled slot
			// builds the usage the same way, and any nonzero energy value counts as true.
			SkillSlotType sst = (SkillSlotType)slot;
			SkillControl.SkillUsage n = null;
			
			switch (sst)
			{
				case SkillSlotType.eAttack:
					n = creature.SetupSkillUsage(ID, level, 0, provideEnergy != 0, sst);
					n.group = group;
				break;
				case SkillSlotType.eTeleport:
					n = creature.SetupSkillUsage(ID, level, 0, provideEnergy != 0, sst);
					n.group = group;
				break;
				case SkillSlotType.eSkill:
				case SkillSlotType.eSpecial:
					n = creature.SetupSkillUsage(ID, level, 0, provideEnergy != 0, sst);
					n.group = group;
				break;
			}
			
			if (n != null)
			{
				
				skillconfig config = SkillModel.Instance().GetSkill(ID, true);
				// The remaining milliseconds are turned into seconds before being combined with
				// the configured cooldown. With a 10 s cooldown and 4000 ms left, LastUseTime
				// becomes unscaledTime plus 6. Zero or negative values leave LastUseTime
				// untouched.
				if (cdLeftTime > 0)
				{
					n.LastUseTime = Time.unscaledTime + (config.GetCDTimeWithLatency(level) - cdLeftTime * 0.001f);
				}
				
				// A zero or negative type or priority keeps what SetupSkillUsage produced.
				if (type > 0)
					n.type = (SkillControl.SkillType)type;
				
				if (priority > 0)
					n.priority = priority;
			}
		
			return n;
		}
		
		public static SkillControl.SkillUsage UpdateSkill (object[] input, bool add)
		{
			// Applies the same update to the player avatar, and rebuilds the player's skill module
			// only when a usage was produced.
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			SkillControl.SkillUsage n = GameInterface.UpdateEntitySkill(player, input);
			if (n != null)
			{
				player.mSkillModule.Initialize();
			}
			
			return n;
		}
		
		[NoToLuaAttribute]
		public static void InitWithNetSkillList(GameLogic.Creature creature, object[] input)
		{
			// Always initialises with SkillInitFlag.eInital.
			creature.InitWithNetSkillList(input, SkillInitFlag.eInital);
		}
		
		public static void CleanupSkill()
		{
			SkillControl.Instance().LeaveGameState();
		}
		
		/**
		 * -1 unusable
		 * 0 성공
		 * 1 배열에 추가하였으며
		 */
		public static int PlayerUseSkillSlot(int id, bool breakCurrentAI)
		{
			//if current AI is active, then we should not override it or inject into it
			//otherwise the player will lost the control over his avatar
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			// A skill that FindUsableSkill rejects fails before the AI check.
			SkillControl.SkillUsage usage = player.FindUsableSkill(id);
			if (usage == null)
				return -1;
			bool success;
			// HasAIModuleRunning returns an int, and any value of 0 or more counts as running.
			// Unless breakCurrentAI is set, the skill is then queued through
			// PlayerScheduleUseSkillSlot, which looks it up again, instead of being fired at once.
			if (!breakCurrentAI && player.HasAIModuleRunning() >= 0)
			{
				success = PlayerScheduleUseSkillSlot(id);
				if (success)
				{
					return 1;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				// For immediate use, SkillControl's own result decides between 0 and -1.
				success = SkillControl.PlayerUseSkillSlot(usage, player);
				if (success)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
		}
		
		/// <summary>
		/// Queues the skill whether or not an AI is running. It returns false only when no usable
		/// skill matches the id.
		/// </summary>
		public static bool PlayerScheduleUseSkillSlot(int id)
		{
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			SkillControl.SkillUsage usage = player.FindUsableSkill(id);
			if (usage == null)
				return false;
			SkillControl.ScheduleUseSkillSlot(usage, player);
			return true;
		}
		
		public static void StopPlayerSkill(int id)
		{
			// The player variants here read PlayerAvatarControl.PlayerAvatar and pass it on
			// without checking for a missing player.
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			StopCreatureSkill(player, id);
		}
		
		public static void StopCreatureSkill(GameLogic.Creature creature, int id)
		{
			SkillControl.StopCreatureSkill(creature, id);
		}
		
		public static void UpdatePlayerCD(int id, float time, bool withCommonCD)
		{
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			UpdateCreatureCD(player, id, time, withCommonCD);
		}
		
		public static void UpdateCreatureCD(GameLogic.Creature creature, int id, float time, bool withCommonCD)
		{
			// A negative time stands for now. Passing -1 records the end at the current
			// Time.unscaledTime, the clock UpdateEntitySkill also uses for LastUseTime.
			if (time < 0.0f)
			{
				time = Time.unscaledTime;
			}
			creature.OnSkillUse_END(id, time, withCommonCD);
		}
		
		public static void PlayerSetSkillUserOrder(int[] order, int orderIndex)
		{
			// Passes the order array and starting index straight to the player.
			// PlayerSetSkillUserOrderIndex moves only the index.
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			player.SetUseSkillInOrder(order, orderIndex);
		}
		
		public static void PlayerSetSkillUserOrderIndex(int orderIndex)
		{
			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			player.SetUseSkillInOrderIndex(orderIndex);
		}
		
		public static void SendHorseLampMessage(string message)
		{
			// The notify helpers forward to the VELNOZO tip singletons. The boolean given to
			// AddSystemNotify is true in every MergeMsg variant and false otherwise.
			VELNOZO.SystemMsgTip.Instacne.PushMsgToLamp(message);
		}
		
		public static void SendSystemNotify(string message)
		{
			VELNOZO.SystemMsgTip.Instacne.AddSystemNotify(message, false);
		}
		
		public static void SendSystemNotifyMergeMsg(string message)
		{
			VELNOZO.SystemMsgTip.Instacne.AddSystemNotify(message, true);
		}
		
		public static void SendPlayerNotify(string message)
		{
			// Null or empty text is dropped before reaching the tip system. This is the only
			// helper here that calls AddPlayerNotify.
			if (string.IsNullOrEmpty(message)) return;
			VELNOZO.SystemMsgTip.Instacne.AddPlayerNotify(message, false);
		}
		
		public static void SendPlayerNotifyMergeMsg(string msg)
		{
			// This method and the two Bottom variants call AddSystemNotify, so they share the
			// system-notify path with SendSystemNotify and SendSystemNotifyMergeMsg.
			VELNOZO.SystemMsgTip.Instacne.AddSystemNotify(msg, true);
		}

        public static void SendPlayerNotifyBottom(string message)
        {
            VELNOZO.SystemMsgTip.Instacne.AddSystemNotify(message, false);
        }

        public static void SendPlayerNotifyMergeMsgBottom(string msg)
        {
            VELNOZO.SystemMsgTip.Instacne.AddSystemNotify(msg, true);
        }
        
		public static void SendPlayerWarning(string message)
		{
			VELNOZO.SystemMsgTip.Instacne.AddPlayerWarnNotify(message);
		}

		public static void SendAttrChangeNotify(string message)
		{
			// Attribute-change text goes to BottomMsgTip rather than SystemMsgTip.
			VELNOZO.BottomMsgTip.Instacne.AddAttrChangeNotify(message);
		}
    
		public static void SendSealTip(string message)
		{
			VELNOZO.SystemMsgTip.Instacne.AddSealTip(message);
		}
    	
		public static void SendPlayerWarnNotifyXY(string message, Vector3 position)
		{
			VELNOZO.SystemMsgTip.Instacne.AddPlayerWarnNotifyXY(message, position);
		}
    
		public static void SendFightTip(int newvalue, int oldvalue)
		{
			VELNOZO.SystemMsgTip.Instacne.AddFightTip(newvalue, oldvalue);
		}
		
		
		public static void	SendAdvanceTipXY (string message, Vector3 position, int index = 0)
		{
			VELNOZO.SystemMsgTip.Instacne.AddAdvanceTipXY(message, position, index);
		}
		
		public static void	ClearAdvanceTipXY ()
		{
			VELNOZO.SystemMsgTip.Instacne.ClearAdvanceTipXY ();
		}
		
		/// <summary>
		/// Clears both tip singletons, so messages queued through either path are removed.
		/// </summary>
		public static void ClearAllMsg()
		{
			VELNOZO.SystemMsgTip.Instacne.ClearAllMsg();
			VELNOZO.BottomMsgTip.Instacne.ClearAllMsg();
	    }
    
		/// <summary>
		/// Seconds between latency checks in TimeoutCheckTick. StartTimeoutCheck replaces this
		/// default of 6.
		/// </summary>
		public static float TimeoutCheckInterval = 6f;
		
		/// <summary>
		/// Builds the monster attribute record for a client-side entity at x, y with a direction.
		/// CreateClientNPC takes this record.
		/// </summary>
		public static monster_attr GeneratorAttr(string name, int modelID, float x, float y, float dir, int id)
		{
			return GameLogic.EntityManager.Instance.mClientEntityMgr.GenMonsterAttr(name, modelID, x, y, dir, (uint)id);
		}
		
		/// <summary>
		/// The int result comes straight from the client entity manager. RemoveClientNPC takes a
		/// long handle and removes with a delay of 0.
		/// </summary>
		public static int CreateClientNPC(monster_attr attr)
		{
			return GameLogic.EntityManager.Instance.mClientEntityMgr.CreateNPC(attr);
		}
		
		public static void RemoveClientNPC(long handle)
		{
			GameLogic.EntityManager.Instance.mClientEntityMgr.RemoveEntity(handle, 0.0f);
		}
		
		public static void RemoveAllClientEntity()
		{
			GameLogic.EntityManager.Instance.mClientEntityMgr.RemoveAllEntity();
		}
		
		public static void AddEntityEventListener(long handle,
			int type,
			UnityAction<int, int, int> cbInt,
			UnityAction<int, uint, uint> cbUInt,
			UnityAction<int, long, long> cbLong,
			UnityAction<int, ulong, ulong> cbUlong)
		{
			NetWorkProtocolParser.NetWorkProtocolInfo p = NetWorkProtocolParser.Instance().netWorkProtocolInfo;
			entity_attr attr = null;
			Dictionary<long, entity_attr> ents = UnityCommon.Singleton<GameInterface>.Instance().EntityEventListeners;
			// A handle may have only one listener entry. A second call logs a warning and returns
			// before attaching any callback, so call RemoveEntityEventListener first to replace
			// callbacks.
			if (!(ents.TryGetValue(handle, out attr)))
			{
				attr = new entity_attr();
				// type 0 selects the actor attribute layout and any other value the monster
				// layout. Both are looked up by name in the protocol parser's
				// attrstruct_typelookup.
				if (type == 0)
				{
					attr._typelookup = p.attrstruct_typelookup["actor"];
				}
				else
				{
					attr._typelookup = p.attrstruct_typelookup["monster"];
				}
				ents.Add(handle, attr);
			}
			else
			{
				UnityEngine.Debug.LogWarning("AddEntityEventListener already listenered call remove first");
				return;
			}
			
			// Each callback is optional and null ones are skipped, so an entry can listen for only
			// some value widths.
			if (cbInt != null)
			{
				attr.OnIntChangeEvent.AddListener(cbInt);
			}
			
			if (cbUInt != null)
			{
				attr.OnUIntChangeEvent.AddListener(cbUInt);
			}
			
			if (cbLong != null)
			{
				attr.OnLongChangeEvent.AddListener(cbLong);
			}
			
			if (cbUlong != null)
			{
				attr.OnUlongChangeEvent.AddListener(cbUlong);
			}
		}
		
		/// <summary>
		/// Removes the whole entry, detaching every callback added for that handle. Unknown handles
		/// are ignored.
		/// </summary>
		public static void RemoveEntityEventListener(long handle)
		{
			Dictionary<long, entity_attr> ents = UnityCommon.Singleton<GameInterface>.Instance().EntityEventListeners;
			if (ents.ContainsKey(handle))
			{
				ents.Remove(handle);
			}	
		}
		
		public static void SoundManager_MaskSkillSoundSetting(bool maskwithoutplayer, bool maskwithoutplayerpet) 
		{
			GameCore.SoundManager.Instance.MaskSkillSoundSetting(maskwithoutplayer, maskwithoutplayerpet);
		}
		
		public static void SoundManager_PlayBgMusic(int id)
		{
			GameCore.SoundManager.Instance.PlayBgMusic(id);
		}
		
		/// <summary>
		/// 播放背景音的同时可叠加播放背景音乐
		/// </summary>
		/// <param name="id">Identifier.</param>
		public static int SoundManager_PlayBgMusicOverlay(int id)
		{
			return GameCore.SoundManager.Instance.PlayBgMusicOverlay(id);
		}
		
		public static int SoundManager_PlayEffect(int id, bool loop, int priority)
		{
			return GameCore.SoundManager.Instance.PlayEffect(id, loop, priority);
		}
		
		public static void SoundManager_StopEffect(int handleId)
		{
			GameCore.SoundManager.Instance.StopEffect(handleId);
		}
		
		public static void SoundManager_StopAllEffect()
		{
			GameCore.SoundManager.Instance.StopAllEffect();
		}
		
		public static void SoundManager_PlayPreloadEffect(string soundName)
		{
			GameCore.SoundManager.Instance.PlayPreloadEffect(soundName);
		}
		
		public static void SoundManager_SetMute(int soundType, bool mute)
		{
			GameCore.SoundManager.Instance.SetMute(soundType, mute);
		}
		
		public static void SoundManager_SetBgMusicMute(bool mute)
		{
			// Uses type 0, the same type SoundManager_SetBgMusicVolume sets.
			GameCore.SoundManager.Instance.SetMute(0, mute);
		}
		/// <summary>
		/// Applies one mute flag to types 1, 3 and 2 in turn, the same three that
		/// SoundManager_SetSoundEffectVolume sets to one volume.
		/// </summary>
		public static void SoundManager_SetSoundEffectMute(bool mute)
		{
			//战斗音效
			GameCore.SoundManager.Instance.SetMute(1, mute);
			//UI音效
			GameCore.SoundManager.Instance.SetMute(3, mute);
			//UI开关音效
			GameCore.SoundManager.Instance.SetMute(2, mute);
		}
		
		public static bool SoundManager_IsMute(int soundType)
		{
			return GameCore.SoundManager.Instance.IsMute(soundType);
		}
			
		public static void SoundManager_SetVolume(int soundType, float value)
		{
			GameCore.SoundManager.Instance.SetVolume(soundType, value);
		}
		
		public static void SoundManager_SetBgMusicVolume(float value)
		{
			GameCore.SoundManager.Instance.SetVolume(0, value);
			
		}
		
		public static void SoundManager_SetSoundEffectVolume(float value)
		{
			//战斗音效
			GameCore.SoundManager.Instance.SetVolume(1, value);
			//UI音效
			GameCore.SoundManager.Instance.SetVolume(3, value);
			//UI开关音效
			GameCore.SoundManager.Instance.SetVolume(2, value);			
		}
		
		public static void SoundManager_InitScene()
		{
		}
		
		public static void SoundManager_StopBgMusic()
		{
			GameCore.SoundManager.Instance.StopBgMusic();
		}
		
		public static uint UnixShortTimestamp()
		{
			return Helpers.UnixHelper.UnixShortTimestamp();
		}
		
		public static double UnixTimestamp()
		{
			return Helpers.UnixHelper.UnixTimestamp();
		}
		
		public static bool IsJoyMove()
		{
			return PlayerAvatarControl.IsJoyMove;
		}
		
		public static void ResetWalkToAngleSet()
		{
			PlayerAvatarControl.ResetWalkToAngleSet();
		}

		public static void PlayerSendNextPosToServer(Vector3 src)
		{
			// Has no player check, so the avatar must exist.
			GameState.PlayerAvatarControl.PlayerAvatar.SendNextPosToServer(src);
		}
		
		public static bool PlayerTargetNextEnemy(int targetMaxCount)
		{
			// Returns false with no player; otherwise it returns TargetNextEnemy's result.
			if (!GameState.PlayerAvatarControl.HasPlayer)
				return false;
			return GameState.PlayerAvatarControl.PlayerAvatar.TargetNextEnemy(targetMaxCount);
		}
		
		/// <summary>
		/// level and layer are 1-based. Level 2, layer 3 reads descParam[1][2], whose values fill
		/// config.desc's format placeholders in order. An unknown buff ID, a level above the row
		/// count, or a layer above that row's count returns an empty string.
		/// </summary>
		public static string GetBuffDesc(int buffID, int level, int layer)
		{
			BufferModel bm = BufferModel.Instance();
			
			buffconfig config = bm.GetBuffer(buffID);
			if (config == null)
				return string.Empty;
			if (config.descParam.Count < level)
				return string.Empty;
			if (config.descParam[level - 1].Count < layer)
				return string.Empty;
			
			int count = config.descParam[level - 1][layer - 1].Count;
			object[] param = new object[count];
			for (int i = 0; i < count; ++i)
			{
				param[i] = config.descParam[level - 1][layer - 1][i];
			}
			
			return string.Format(config.desc, param);
		}

		/// <summary>
		/// Sets the attribute record's name and EntityName. Recv_ChangeName instead sets EntityName
		/// and the HUD name.
		/// </summary>
		public static void ChangeMainPlayerName(long handle, string name)
		{
			GameLogic.Creature target;
			if (GameLogic.EntityManager.Instance.FindEntity(handle, out target))
			{
				target.EntityAttr.name = name;
				target.EntityName = name;
			}
		}

		/// <summary>
		/// Each handler is keyed by a pair of byte values given to NetworkManager.Register.
		/// Recv_ObstacleList and Recv_ObstacleChange are instance methods bound to this singleton;
		/// the others are static.
		/// </summary>
		public void StartupApplicationNetwork ()
		{
			NetworkManager.Instance.Register((byte)0, (byte)1, Recv_PlayerSetPosition);
			NetworkManager.Instance.Register((byte)0, (byte)5, Recv_RemoveEntity);
			NetworkManager.Instance.Register((byte)0, (byte)6, Recv_NPCAttributeChanged);
			NetworkManager.Instance.Register((byte)0, (byte)7, Recv_PlayerAttributeChanged);
			NetworkManager.Instance.Register((byte)0, (byte)8, Recv_EntityStopMove);
			NetworkManager.Instance.Register((byte)0, (byte)9, Recv_EntityMove);
			NetworkManager.Instance.Register((byte)0, (byte)15, Recv_EntityChangeBZ);
			NetworkManager.Instance.Register((byte)0, (byte)25, Recv_EntityChangeDir);
			NetworkManager.Instance.Register((byte)0, (byte)27, Recv_EntityTeleport);
			NetworkManager.Instance.Register((byte)0, (byte)35, Recv_EntityDead);
			NetworkManager.Instance.Register((byte)0, (byte)49, Recv_Lantency);
			NetworkManager.Instance.Register(20, 10, Recv_ObstacleList);
			NetworkManager.Instance.Register(20, 11, Recv_ObstacleChange);
			
			NetworkManager.Instance.Register((byte)26, (byte)12, Recv_EnterFlowableState);

			NetworkManager.Instance.Register((byte)0, (byte)40, Recv_ChangeName);
		}
		
		
		public static void Recv_EntityStopMove(NetPacket np)
		{
			long handle;
			int x, z;
			Protocol_0.Protocol_8_recv(np, out handle, out x, out z);
			
			PlayerAvatarModel pm = UnityCommon.Singleton<PlayerAvatarModel>.Instance();

			GameLogic.Creature creature = null;
			if (GameLogic.EntityManager.Instance.FindEntity(handle, out creature))
			{
				// Converts the centimetre stop point to metres for the distance test.
				float fx = CMETER_TO_METER * x;
				float fz = CMETER_TO_METER * z;

				float distance = creature.Distance2D(fx, fz);
				// A zero 2D distance means the entity already stands at the stop point, so nothing
				// changes.
				if (distance == 0.0f)
				{
					return;
				}
				// The local player is corrected through PlayerAvatarControl with the raw
				// centimetre values. adjust is true only beyond 2 m, so a 1.5 m gap gives false
				// and 2.5 m gives true.
				if (creature.EntityType == eEntityType.PLAYER)
				{
					bool adjust = distance > 2.0f;
					PlayerAvatarControl.ResetLocation(x, z, adjust);	
					return;
				}
				
				// Other entities beyond 2 m are stopped at the server point. Within 2 m, dead
				// entities are left where they are and all others are stopped there too.
				if (distance > 2.0f)
				{
					creature.StopMoveAtXZByServer(fx, fz);
				}
				else
				{
					if (creature.IsDead)
					{
						return;
					}
					else if (!creature.CanWalk)
					{
						creature.StopMoveAtXZByServer(fx, fz);
					}
					else
					{
						creature.StopMoveAtXZByServer(fx, fz);
					}
				}
				
			}
		}

		public static void Recv_EntityTeleport(NetPacket np)
		{
			long handle;
			ushort companyID;
			int x, z;
			ushort dir;
			byte bGfxTeleport;
			Protocol_0.Protocol_27_recv(np, out handle, out companyID, out x, out z, out dir, out bGfxTeleport);
			
			// Protocol_27_recv decodes the packet, and EntityManager.HandleEntityTeleport does all
			// the placement work.
			GameLogic.EntityManager.HandleEntityTeleport (handle, companyID, x, z, dir, bGfxTeleport);
		}
		
		[NoToLuaAttribute]
		public static void Recv_PlayerAttributeChanged (NetPacket np)
		{
			byte mask;
			ProtocolList<attributeStruct> attrList;
			Protocol_0.Protocol_7_recv(np, out mask, out attrList);
			
			// Updates the local player's attributes in PlayerAvatarModel, passing the packet's
			// mask unchanged. Nothing happens until that model has attributes.
			PlayerAvatarModel pm = UnityCommon.Singleton<PlayerAvatarModel>.Instance();
			actor_attr attr = pm.Attributes;
			
			if (attr != null)
			{
				attr.OnAttributeChanged(attrList, mask);
			}
		}
		
		[NoToLuaAttribute]
		public static void Recv_NPCAttributeChanged (NetPacket np)
		{
			long handle;
			byte mask;
			ProtocolList<attributeStruct> attrList;
			
			Protocol_0.Protocol_6_recv(np, out handle, out mask, out attrList);
			
			// The same change list goes first to the entity's own attributes, then to any script
			// listener entry for the handle. Either may be absent and is then skipped.
			entity_attr attr = GameLogic.EntityManager.GetAttr(handle);
			if (attr != null)
			{
				attr.OnAttributeChanged(attrList, mask);
			}
			
			entity_attr temp = null;
			Dictionary<long, entity_attr> ents = UnityCommon.Singleton<GameInterface>.Instance().EntityEventListeners;
			if (ents.TryGetValue(handle, out temp))
			{
				temp.OnAttributeChanged(attrList, mask);
			}
		}
		
		[NoToLuaAttribute]
		public void Recv_ObstacleList (NetPacket np)
		{
			byte reason;
			List<int> obstacles;
			
			Protocol_20.Protocol_10_recv(np, out reason, out obstacles);
			
			// Previously triggered effects are hidden before the new obstacle set is applied.
			// Walkers are stopped only when SetObstacleActive returns true.
			MapManager.Instance.HideAllTriggeredEffects();
			bool stopMove = MapManager.Instance.SetObstacleActive(obstacles);
			if (stopMove)
			{
				GameLogic.EntityUtils.StopWalkers();
			}
		}
		
		[NoToLuaAttribute]
		public void Recv_ObstacleChange (NetPacket np)
		{
			int mask;
			sbyte group;
			
			Protocol_20.Protocol_11_recv(np, out mask, out group);
			
			// A single obstacle change always stops walkers, unlike the full list.
			MapManager.Instance.SetObstacleActive(mask, group);
			GameLogic.EntityUtils.StopWalkers();
		}


		/// <summary>
		/// Sends the same request OnMessageMapLoadFinish sends after a map load. The handler
		/// registered for pair 20, 10 is Recv_ObstacleList.
		/// </summary>
		public static void Req_ObstacleChange ()
		{
			Protocol_20.Protocol_10_send();
		}

		[NoToLuaAttribute]
		public static void Recv_PlayerSetPosition(NetPacket np)
		{
			int mapID, localAreaID, x, z;
			Protocol_0.Protocol_1_recv(np, out mapID, out x, out z, out localAreaID);
			
			// The player is moved to the packet's x and z with adjustment on.
			bool adjust = true;
			if (adjust)
			{
				PlayerAvatarControl.ResetLocation(x, z, true);	
			}
		}
		
		[NoToLuaAttribute]
		public static void Recv_EntityMove (NetPacket np)
		{
			long handle;
			int banditid, bMoveFromController;
			int x, z;
			Protocol_0.Protocol_9_recv(np, out handle, out banditid, out bMoveFromController, out x, out z);
			
			GameLogic.Creature target = null;
			// An entity present in the scene walks to the server point at y 0. A handle with no
			// scene object instead has its FindAttr record updated with the raw centimetre
			// position, banditid and bMoveFromController.
			if (GameLogic.EntityManager.Instance.FindEntity(handle, out target))
			{
				Vector3 current = target.transform.position;
				float fx = CMETER_TO_METER * x;
				float fz = CMETER_TO_METER * z;
				target.CommandServerWalk(new Vector3(fx, 0, fz), 1, false);
			}
			else
			{
				entity_attr attr = GameLogic.EntityManager.Instance.FindAttr(handle);
				if (attr != null)
				{
					attr.UpdateMovePosition(banditid, bMoveFromController, x, z);
				}
			}
		}
		
		[NoToLuaAttribute]
		public static void Recv_EntityChangeBZ(NetPacket np)
		{
			long handle;
			int blue_index;
			
			Protocol_0.Protocol_15_recv(np, out handle, out blue_index);
			
			GameLogic.Creature target = null;
			if (GameLogic.EntityManager.Instance.FindEntity(handle, out target))
			{
				GameLogic.Monster monster = target as GameLogic.Monster;
				// The as-cast gives null for non-monsters, and the Unity bool check skips them.
				if (monster)
				{
					monster.attribute.placeholder0 = blue_index;//placeholder0 == blue_index
				}
			}
		}
		
		[NoToLuaAttribute]
		public static void Recv_EntityChangeDir(NetPacket np)
		{
			long handle;
			ushort dir;
			Protocol_0.Protocol_25_recv(np, out handle, out dir);
			
			GameLogic.Creature target = null;
			if (GameLogic.EntityManager.Instance.FindEntity(handle, out target))
			{
				// Passes false as the second argument, while DoLoadScene passes true when applying
				// a scene's default direction.
				target.ChangeDir(dir, false);	
			}
		}
		
		[NoToLuaAttribute]
		public static void Recv_EntityDead(NetPacket np)
		{
			long handle, killerHandle;
			int animID;
			Protocol_0.Protocol_35_recv(np, out handle, out killerHandle, out animID);
			
			GameLogic.Creature target = null;
			if (!GameLogic.EntityManager.Instance.FindEntity(handle, out target))
				return;
			
			// The order is: stop moving, play the death command with the killer handle, record in
			// SceneHistory, clear any lock on this handle, then broadcast ECS_DEAD with the
			// handle.
			target.StopMove(false, true);
			target.CommandDead(animID, false, killerHandle);
			
			//recordActor 
			SceneHistory.Instance.RecordEntity(target);
			
			//清空锁定的目标
			GameLogic.EntityManager.Instance.ClearCurrentTarget(handle);
			
			//post dead message
			MsgDispatcher.SendMessage(GlobalEventType.ECS_DEAD, handle);
		}
		
		[NoToLuaAttribute]
		public static void Recv_RemoveEntity(NetPacket np)
		{
			long handle;
			Protocol_0.Protocol_5_recv(np, out handle);
			
			// The lock on this handle is cleared before the entity is removed with no delay.
			GameLogic.EntityManager.Instance.ClearCurrentTarget(handle);
			
			GameLogic.EntityManager.Instance.RemoveEntity(handle, 0.0f);
		}
		
		
		[NoToLuaAttribute]
		public static void Recv_EnterFlowableState(NetPacket np)
		{
			// Fields are read straight from the packet in wire order. Each read consumes bytes, so
			// all four are read in this sequence.
			long imisc = np.ReadInt64();
			long handle = np.ReadInt64();
			int reason = np.ReadInt();
			int niltime = np.ReadInt();
			
			GameLogic.Creature actor = null;
			if (!GameLogic.EntityManager.Instance.FindEntity(handle, out actor))
				return;
			
			// The command is built from the actor, -1, 0 and the server's reason, then handed to
			// the actor to run.
			GameState.Command.FlowReactCommand frc = GameState.Command.FlowReactCommand.Create();
			frc.Init(actor, -1, 0, reason);
			
			actor.RunCommand(frc);
		}
		
		[NoToLuaAttribute]
		public static void Recv_ChangeName(NetPacket np)
		{
			long handle;
			string name;
			
			GameLogic.Creature target = null;
			// The packet is decoded before the lookup, so it is consumed even when the entity is
			// unknown.
			Protocol_0.Protocol_40_recv(np, out handle, out name);
			
			if (!GameLogic.EntityManager.Instance.FindEntity(handle, out target))
				return;
			
			target.EntityName = name;
			target.SetHUDName(name, false);
		}
		
		[NoToLuaAttribute]
		public static void Recv_Lantency(NetPacket np)
		{
			uint recvLatency;
			Protocol_0.Protocol_49_recv(np, out recvLatency);
			
			// Truncated to a uint in the units UnixHelper.UnixTimestamp returns, so latency and
			// ping are whole values of that unit.
			uint currentUnixTimestamp = (uint)UnixHelper.UnixTimestamp();
			
			// recvLatency from the packet is subtracted from the local clock. The result becomes
			// both NetTCP.S_LATENCY and ClientLatency.
			NetTCP.S_LATENCY = currentUnixTimestamp - recvLatency;
			ClientLatency = NetTCP.S_LATENCY;
			// Clearing the flag tells Req_Latency that the last ping was answered.
			WaitingForResponse = false;
			
			// Measured from the local send time, so a ping sent at 1000 and answered at 1003 gives
			// 3.
			PingTime = currentUnixTimestamp - LastLatencySendUnixTime;
			
			MsgDispatcher.SendMessage(GlobalEventType.RECV_LANTENCY);
		}
		
		/// <summary>
		/// Seconds of silence Req_Latency tolerates, measured against realtimeSinceStartup.
		/// </summary>
		public static float LatencyTimeout = 30f; //in seconds
		
		public static uint GatewayLatency = 0;
		public static uint GameServerLatency = 0;
		public static uint ClientLatency = 0;
		
		/// <summary>
		/// Set by DOReq_Latency. It is cleared by Recv_Lantency, StopTimeoutCheck, LeaveGameState
		/// and EnterGameState.
		/// </summary>
		public static bool WaitingForResponse = false;
		/// <summary>
		/// The game-time stamp drives timeout checks and the Unix stamp drives PingTime.
		/// DOReq_Latency writes both together.
		/// </summary>
		public static float LastLatencySendGameTime = 0;
		public static uint LastLatencySendUnixTime = 0;
		public static uint CurrentLatency = 0;
		
		
		public static bool EnableTimoutCheck = false;
		public static float TimeoutCheckStarted = 0;
		
		//for displaying
		public static uint PingTime = 0;
		
		public static bool NeverTimeout = false;

		private static void DOReq_Latency()
		{
			// Records both clocks before sending, so the reply handler and OnSocketTimeout measure
			// from the same moment.
			uint clientLatency = (uint)UnixHelper.UnixTimestamp();
			LastLatencySendGameTime = Time.realtimeSinceStartup;
			LastLatencySendUnixTime = clientLatency;
			WaitingForResponse = true;
			Protocol_0.Protocol_7_send(clientLatency);
		}

		[NoToLuaAttribute]
		public static void Req_JumpToServer(int teleportId)
		{
			Protocol_0.Protocol_27_send(teleportId);
		}
		
		[NoToLuaAttribute]
		public static void Req_Latency()
		{
			// With no ping outstanding, a disconnected socket turns the periodic check off;
			// otherwise a new ping goes out.
			if (!WaitingForResponse)
			{
				var hg = NetworkManager.Instance;
				if (hg.SocketState == NetState.CSSTATE_DISCONNECTED)
				{
					StopTimeoutCheck();
				}
				else
				{
					DOReq_Latency();
				}
			}
			else
			{
				var hg = NetworkManager.Instance;
				// With a ping outstanding, any traffic on the socket within LatencyTimeout sends
				// another ping. A timeout is reported only when the socket has been quiet that
				// long and the ping is older too. At 30 s, a socket silent for 40 s with a ping
				// sent 35 s ago triggers OnSocketTimeout; with a ping sent 20 s ago, nothing
				// happens this round.
				if ((Time.realtimeSinceStartup - hg.LastRecvTime) < LatencyTimeout)
				{
					DOReq_Latency();
				}
				else if ((Time.realtimeSinceStartup - LastLatencySendGameTime) > LatencyTimeout)
				{
					OnSocketTimeout();
				}
			}
		}
		
		[NoToLuaAttribute]
		public static void OnSocketTimeout()
		{
			// Both elapsed times are measured from the last ping send and passed to NetworkManager
			// with the send moments.
			uint latency = (uint)UnixHelper.UnixTimestamp() - LastLatencySendUnixTime;
			float gameLatency = Time.realtimeSinceStartup - LastLatencySendGameTime;
			
			NetworkManager.Instance.OnSocketTimeout(LastLatencySendUnixTime,
				latency,
				LastLatencySendGameTime,
				gameLatency);
		}
		
		public static void TimeoutCheckTick()
		{
			// Returns early until the check is enabled and TimeoutCheckInterval has passed since
			// the last run. With interval 6 and a run at 10 s, calls before 16 s do nothing.
			if (!EnableTimoutCheck)
				return;
			
			if ((Time.realtimeSinceStartup - TimeoutCheckStarted) < TimeoutCheckInterval)
				return;
			
			TimeoutCheckStarted = Time.realtimeSinceStartup;
			
			Req_Latency();
		}
		
		public static void StartTimeoutCheck(float interval)
		{
			// Enables the tick and replaces the interval. TimeoutCheckStarted is kept, so a ping
			// can go out on the next tick if an interval has already passed.
			EnableTimoutCheck = true;
			TimeoutCheckInterval = interval;
		}
		
		public static void StopTimeoutCheck()
		{
			EnableTimoutCheck = false;
			// Also clears WaitingForResponse, so a restart begins with a fresh ping.
			WaitingForResponse = false;
		}
		
		
		public static int GetCurrentInternetReachability()
		{
			// Returns Unity's NetworkReachability as an int: 0 not reachable, 1 via carrier data,
			// 2 via local area network.
			return (int)Application.internetReachability;
		}
		
		[NoToLuaAttribute]
		public static void Req_TransferToServer()
		{
			Protocol_0.Protocol_14_send();
		}
		
		[NoToLuaAttribute]
		public static void OnMessageMapLoadFinish(object[] args)
		{
			// args holds, by position, the previous scene id, a scene-changed flag and the map
			// name. The casts throw if the types differ.
			int preSceneId = (int)args[0];
			bool changeScene = (bool)args[1];
			string mapName = (string)args[2];
			
			// The obstacle list is requested before MapManager runs its own scene-load finish.
			Protocol_20.Protocol_10_send();
			SceneMap.MapManager.Instance.OnSceneLoadFinish();
		}

		[NoToLuaAttribute]
		internal static void DoLoadScene()
		{
			GameState.SceneModel sm = UnityCommon.Singleton<GameState.SceneModel>.Instance();
			GameState.SceneEnterParam enterParam = sm.CurrentSceneConfig;
			GameState.PlayerAvatarModel player = UnityCommon.Singleton<GameState.PlayerAvatarModel>.Instance();
			
			// The player's running commands are stopped before the new level loads. A zero
			// defaultDirection keeps the current facing.
			if (PlayerAvatarControl.HasPlayer)
			{
				PlayerAvatarControl.PlayerAvatar.StopAllCommands();
				sceneconfig config = sm.GetCurrentSceneConfig();
				if (config.defaultDirection != 0)
				{
					PlayerAvatarControl.PlayerAvatar.ChangeDir(config.defaultDirection, true);	
				}
			}
			
			string scenePath = UnityCommon.Singleton<GameState.SceneModel>.Instance().GetSceneFileName(enterParam.MapName);
			// Without a scene file for the map name, the load is abandoned before GameModeManager
			// is told a load started.
			if (scenePath == null)
				return;

			string sceneDataName = UnityCommon.Singleton<GameState.SceneModel>.Instance().GetSceneDataName(enterParam.Scene_id);
			GameState.GameModeManager.Instance.OnSceneLoadStart();
            SceneMap.MapManager.Instance.LoadLevel(scenePath, sceneDataName, enterParam.Scene_id);
		}
		
		public static void SetupMapCamera(GameLogic.Creature player, bool now)
		{
			// The camera is enabled in both branches. A null player clears the follow target
			// immediately, whatever now says.
			if (player != null)
			{
				MapCamera ctr = MapCamera.Instance;
				if (ctr != null)
				{
					ctr.enabled = true;
                    ctr.SetFollowTarget(player.ThisWeakPtr, now);
				}
			}
			else
			{
				MapCamera ctr = MapCamera.Instance;
				if (ctr != null)
				{
					ctr.enabled = true;
					ctr.SetFollowTarget(null, true);
				}
			}
		}
		
		public static UnityEngine.Camera GetMainCamera()
		{
			// Finds the object tagged MainCameraRoot and returns the first Camera on it or its
			// children, or null when no object has the tag.
			GameObject obj = GameObject.FindGameObjectWithTag("MainCameraRoot");
			if (obj != null)
			{
				return obj.GetComponentInChildren<Camera>();
			}
			return null;
		}

		public static LocalPersistences.SystemSettingData GetSystemSettingData()
		{
			return UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance().GetDBData(LocalPersistences.LocalPersistence.keySystemSettingData) as LocalPersistences.SystemSettingData;
		}
		
		public static void SetSystemSettingData(LocalPersistences.SystemSettingData data)
		{
			LocalPersistences.LocalPersistence data_save = UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance();
			// The setting is stored and saved, then read back through GetSystemSettingData.
			// Options, projector shadow direction and entity shadows are refreshed from that
			// stored copy.
			data_save.SetDBData(LocalPersistences.LocalPersistence.keySystemSettingData, data, true);
			data_save.SaveData();
			
			OptionInterface.InitFromSystemSetting(GetSystemSettingData());
			MapManager.Instance.SetProjectorShadowDir();
			GameLogic.EntityManager.Instance.ResetShadow();
		}
		
		public static void SetStringData(string key, string value)
		{
			// Only writes the value. SaveLocalData is the call here that runs SaveData, as
			// SetSystemSettingData does.
			LocalPersistences.LocalPersistence inst = UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance();
			inst.SetString(key, value);
		}
		
		public static string GetStringData(string key, string defaultValue)
		{
			return UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance().GetString(key, defaultValue);
		}
		
		public static void SetIntData(string key, int value)
		{
			LocalPersistences.LocalPersistence inst = UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance();
			inst.SetInt(key, value);
		}
		
		public static int GetIntData(string key, int defaultValue)
		{
			return UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance().GetInt(key, defaultValue);
		}
		
		public static void SaveLocalData()
		{
			UnityCommon.Singleton<LocalPersistences.LocalPersistence>.Instance().SaveData();
		}
		
		public static void EnablePlayerInput(bool enable)
		{
			if (enable)
			{
				PlayerInput.Instance.Subscribe();	
			}
			else
			{
				PlayerInput.Instance.UnSubcribe();	
			}
		}
		
		public static void EnableAreaTriggerBehavior(int index, int groupID)
		{
			// Skipped when there is no MapManager instance.
			if (MapManager.Instance != null)
			{
				MapManager.Instance.GetAreaTriggerManager().EnableBehavior(index, groupID);
			}
		}
		
		public static void SetSceneSleep()
		{
			MapManager.Instance.SetSceneSleep(true);
		}
		
		public static void SetSceneAwake()
		{
			MapManager.Instance.SetSceneAwake(true);
		}
		
		public static void MainPlayerRelive(int relivetype, int posX, int PosZ)
		{
			// The player is placed at the relive position first. Without a MapCamera the method
			// stops there, and HUD visibility is left unchanged.
			PlayerAvatarControl.ResetLocation(posX, PosZ, true);
			if (MapCamera.Instance == null)
			{
				return;
			}
			MapCamera.Instance.ResetCameraPositionNow();
			
			PlayerAvatarControl.PlayerAvatar.SetHUDVisible(true);
		}
		
		public static void DelayQuitGame( float delayTime)
		{
			 GameState.GameModeManager.Instance.DelayQuitApp(delayTime);
		}
		
		public static int GetHumanMonsterVocationID(long handle)
		{
			return GameLogic.EntityManager.Instance.GetHumanMonsterVocationID(handle);
		}
		
		public static int GetOtherPlayerVocationID(long handle)
		{
			return GameLogic.EntityManager.Instance.GetOtherPlayerVocationID(handle);
		}
		
		public static bool CheckAutoAwakeRange()
		{
			// Returns true only when there is a player with a target, no skill command is running,
			// and the target lies within autoAwakeRange.
			if( !PlayerAvatarControl.HasPlayer )
				return false;

			GameLogic.PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
			GameLogic.Creature target = player.CurrentTarget;
			if( target == null )
				return false;
			
			if (player.RunningSkillCommand != null)
				return false;
			
			// autoAwakeRange is in centimetres and compared squared on the 2D positions. 500
			// becomes 5 m, so a squared distance of 24 passes and 26 fails.
			float autoAwakeCDRange = player.GetAIConfig().mAIConfig.autoAwakeRange * GameInterface.CMETER_TO_METER;
			Vector2 playerPosition = player.GetPosition2D();
			Vector2 targetPosition = target.GetPosition2D();
			if ((playerPosition - targetPosition).sqrMagnitude > (autoAwakeCDRange * autoAwakeCDRange))
			{
				return false;
			}

			return true;
		}
		
		public static void UIActorScene_Show(int type, int modelID)
		{
		}
		
		public static void UIActorScene_Hide()
		{
		}
		
		public static void SetGlobalLOD(int lodLevel)
		{
			UnityCommon.Singleton<Rendering.RendererLODManager>.Instance().SetGlobalLOD(lodLevel);
		}
		
		public static void SetGlobalLODDefaultValue(int lodLevel)
		{
			UnityCommon.Singleton<Rendering.RendererLODManager>.Instance().SetGlobalLODDefaultValue(lodLevel);
		}
		
		public static string GetDeviceName()
		{
			// Lower-cased with the current culture's rules.
			return SystemInfo.deviceModel.ToLower();
		}
		
		public static int GetSystemMemorySize()
		{
			return SystemInfo.systemMemorySize;
		}
		
		public static int GetProcessorFrequency()
		{
			return SystemInfo.processorFrequency;
		}
		
		public static string StringToLower(string text)
		{
			return text.ToLower();
		}
		
		public static void WarmupAllShaders()
		{
			Shader.WarmupAllShaders();
		}
		
		public static void EnableHUDNameCondition(int entityType, object[] switchs)
		{
			// switchs is a flat list of pairs, condition type then enable flag, so [3, true, 5,
			// false] builds two switches. Null, empty and odd-length arrays are logged and nothing
			// is applied.
			if (switchs == null)
			{
				Debug.LogWarning("EnableHUDNameCondition switchs == null");
				return ;
			}
			if (switchs.Length == 0)
			{
				Debug.LogWarning("EnableHUDNameCondition switchs.Length == 0");
				return ;				
			}
			if ((switchs.Length % 2) != 0)
			{
				Debug.LogWarning("EnableHUDNameCondition switchs.Length is wrong");
				return ;				
			}
			
			List<VELNOZO.HUDCondtionSwitch> list = new List<VELNOZO.HUDCondtionSwitch>();
			for (int i = 0; i < switchs.Length; i+=2)
			{
				int type = Convert.ToInt32(switchs[i]);
				bool enable = Convert.ToBoolean(switchs[i+1]);
				
				VELNOZO.HUDCondtionSwitch sw = new VELNOZO.HUDCondtionSwitch();
				sw.type = (VELNOZO.HUDConditionType)type;
				sw.enable = enable;
				
				list.Add(sw);
			}
			
			VELNOZO.HUDCanvasConditionConfig.Instance.EnableHUDNameCondition((ConfigData.eEntityType)entityType, list);
		}
		
		public static void EnableHUDHpbarCondition(int entityType, object[] switchs)
		{
			// Parses pairs the same way as EnableHUDNameCondition, but applies them to the HP bar
			// conditions.
			if (switchs == null)
			{
				Debug.LogWarning("EnableHUDHpbarCondition switchs == null");
				return ;
			}
			if (switchs.Length == 0)
			{
				Debug.LogWarning("EnableHUDHpbarCondition switchs.Length == 0");
				return ;				
			}
			if ((switchs.Length % 2) != 0)
			{
				Debug.LogWarning("EnableHUDHpbarCondition switchs.Length is wrong");
				return ;				
			}
			
			List<VELNOZO.HUDCondtionSwitch> list = new List<VELNOZO.HUDCondtionSwitch>();
			for (int i = 0; i < switchs.Length; i+=2)
			{
				int type = Convert.ToInt32(switchs[i]);
				bool enable = Convert.ToBoolean(switchs[i+1]);
				
				VELNOZO.HUDCondtionSwitch sw = new VELNOZO.HUDCondtionSwitch();
				sw.type = (VELNOZO.HUDConditionType)type;
				sw.enable = enable;
				
				list.Add(sw);
			}
			
			VELNOZO.HUDCanvasConditionConfig.Instance.EnableHUDHpbarCondition((ConfigData.eEntityType)entityType, list);
		}
		
		public static void ResetHUDCondition()
		{
			VELNOZO.HUDCanvasConditionConfig.Instance.ResetHUDCondition();
		}
	}
}
