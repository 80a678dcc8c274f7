/*
 * Static functions, grouped under a Lua namespace, that let script code drive game entities by
 * integer id. Most of them look the creature up with Creature.GetObject and forward their
 * arguments to the matching Creature member, converting ints to enums where the target expects
 * one. The creature functions near the top log an error and return false, 0 or null when the id is
 * unknown; every creature wrapper from Creature_PauseAI onward throws instead. The player-avatar
 * functions act on PlayerAvatarControl's registered avatar and check HasPlayer first. The culling
 * and teleport functions write into shared singletons and static fields, so every later caller
 * sees the settings they set.
 */
#define OPTIMIZE_EFF
using System;
using System.Collections.Generic;
using UnityEngine;
using GameState.Command;
using GameLogic;
using GameState;
using QuestSystem;

using UnityCommon;
using LuaInterface;

namespace Lua
{
    /// <summary>
    /// Declares no fields. All state it reads or writes lives in other classes' singletons and
    /// static members (PlayerAvatarModel, PlayerAvatarControl, EntityManager, EntityCullManager,
    /// the cull rule classes, CommonConfigModel), so two scripts calling these functions share and
    /// overwrite the same settings.
    /// </summary>
    public static class EntityInterface
    {
        /// <summary>
        /// Hands the attribute record straight to the PlayerAvatarModel singleton. Unlike the
        /// PlayerAvatar_ functions below, it makes no HasPlayer check, so it runs whether or not an
        /// avatar is registered.
        /// </summary>
        public static void SetPlayerAvatarAttr(NetWorkUnit.actor_attr attr)
        {
            Singleton<PlayerAvatarModel>.Instance().SetAttribute(attr);
        }

        /// <summary>
        /// Forwards to PlayerAvatarControl.SetPlayerAvatar. PlayerAvatar_StartAIModule and the
        /// other avatar functions, and Creaute_NearbyPosition, all check HasPlayer and read
        /// PlayerAvatar on that same control class before acting.
        /// </summary>
        public static void SetPlayerAvatar(PlayerAvatar player)
        {
            PlayerAvatarControl.SetPlayerAvatar(player);
        }

        /// <summary>
        /// Resolves cid and forwards id, p and the three optional callbacks to CommandAny in that
        /// order. An unknown cid is only logged and the function returns, so none of the callbacks
        /// reach the creature and the caller gets nothing back to detect the failure.
        /// </summary>
        public static void Creature_CommandAny(int cid, int id, int p, AnyCommand.UpdateCallback updatecallback = null, AnyCommand.CompleteCallback endcallback = null, AnyCommand.CompleteCallback completecallback = null)
        {
            Creature object0 = null;
            // GetObject signals through its bool result whether the id is registered. The out
            // value is used only on the true branch.
            if(!Creature.GetObject(cid, out object0))
            {
                UnityEngine.Debug.LogErrorFormat("Creature_CommandAny unable to find creatue {0}", cid);
                return;
            }
            // id is already an int, so this cast changes nothing. p and the callbacks, including
            // any nulls from the defaults, pass through as given.
            object0.CommandAny((int)id, p, updatecallback, endcallback, completecallback);
        }

        /// <summary>
        /// Answers whether a chat dialogue could be shown now. An unknown id logs an error and
        /// returns false, the same answer as a busy creature, so the caller cannot tell the two
        /// apart from the result.
        /// </summary>
        public static bool Creature_IsChatDialogueAvailable(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                Debug.LogErrorFormat("Creature_IsChatAble unable to find creatue {0}", id);
                return false;
            }
            // Both conditions must be clear. With IsChatDialogue() false and IsChatDialogueCool
            // true, the result is !false && !true = false. Only false and false gives true.
            return !o.IsChatDialogue() && !o.IsChatDialogueCool;
        }

        /// <summary>
        /// Null comes back in two cases: the id is unknown, or the creature exists but its runtime
        /// type is not Monster. The `as` cast returns null on a type mismatch instead of throwing.
        /// The typed getters below follow the same pattern.
        /// </summary>
        public static GameLogic.Monster GetMonster(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as Monster;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetMonster, narrowed to HumanMonster. The `as` cast accepts subclasses,
        /// so which of these getters succeed for one creature depends on the class hierarchy, not
        /// on this code.
        /// </summary>
        public static GameLogic.HumanMonster GetHumanMonster(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as HumanMonster;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown id or for a creature that is not a CollectableCreature.
        /// </summary>
        public static CollectableCreature GetCollectableCreature(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as CollectableCreature;
            }
            return null;
        }

        /// <summary>
        /// The only filter is the `as MapObject` cast. A null result means the id is unknown or the
        /// creature is some other type, and nothing else is checked here.
        /// </summary>
        public static MapObject GetCollectableMapObject(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as MapObject;
            }
            return null;
        }

        /// <summary>
        /// Goes through the general creature table by id rather than reading
        /// PlayerAvatarControl.PlayerAvatar. Null means an unknown id or a creature that is not a
        /// PlayerAvatar.
        /// </summary>
        public static GameLogic.PlayerAvatar GetPlayerAvatar(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as PlayerAvatar;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown id or for a creature that is not an OtherPlayer.
        /// </summary>
        public static GameLogic.OtherPlayer GetOtherPlayer(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as OtherPlayer;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown id or for a creature that is not an OtherPet.
        /// </summary>
        public static OtherPet GetOtherPet(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as OtherPet;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown id or for a creature that is not a PlayerPet.
        /// </summary>
        public static PlayerPet GetPlayerPet(int id)
        {
            Creature o = null;
            if (Creature.GetObject(id, out o))
            {
                return o as PlayerPet;
            }
            return null;
        }

        /// <summary>
        /// Starts an AI module on the registered player avatar. All four arguments go through
        /// unchanged, and errorstate defaults to null when the script omits it.
        /// </summary>
        public static void PlayerAvatar_StartAIModule(int machineid, string statename, bool forceUpdate, string errorstate = null)
        {
            var player = PlayerAvatarControl.PlayerAvatar;
            // The avatar reference is fetched above, but it is only dereferenced after this guard
            // passes. When there is no player, the function logs and returns without calling
            // anything on the avatar.
            if (!PlayerAvatarControl.HasPlayer)
            {
                UnityEngine.Debug.LogError("PlayerAvatar_StartAIModule o = null");
                return;
            }

            player.StartAIModule(machineid, statename, forceUpdate, errorstate);
        }

        /// <summary>
        /// Uses the same guard as PlayerAvatar_StartAIModule. It takes no module id, so it stops
        /// whatever module the avatar is running.
        /// </summary>
        public static void PlayerAvatar_StopAIModule()
        {
            var player = PlayerAvatarControl.PlayerAvatar;
            if (!PlayerAvatarControl.HasPlayer)
            {
                UnityEngine.Debug.LogError("PlayerAvatar_StopAIModule o = null");
                return;
            }

            player.StopAIModule();
        }

        /// <summary>
        /// Uses the same HasPlayer guard. Without a registered player the request is logged and
        /// dropped.
        /// </summary>
        public static void PlayerAvatar_StartNormalAttack()
        {
            var player = PlayerAvatarControl.PlayerAvatar;
            if (!PlayerAvatarControl.HasPlayer)
            {
                UnityEngine.Debug.LogError("PlayerAvatar_StartNormalAttack o = null");
                return;
            }

            player.StartNormalAttack();
        }

        /// <summary>
        /// Counterpart of PlayerAvatar_StartNormalAttack, with the same guard and logging when no
        /// player is registered.
        /// </summary>
        public static void PlayerAvatar_StopNormalAttack()
        {
            var player = PlayerAvatarControl.PlayerAvatar;
            if (!PlayerAvatarControl.HasPlayer)
            {
                UnityEngine.Debug.LogError("PlayerAvatar_StopNormalAttack o = null");
                return;
            }

            player.StopNormalAttack();
        }

        /// <summary>
        /// Finds a ground point (x, z) for the player next to creature id. Unlike the getters
        /// above, a missing player or creature throws. Candidates are tried in order: first the
        /// point on the creature-to-player line at the stand-off distance, then one unit in front
        /// of the creature, and finally the creature's own position.
        /// </summary>
        public static void Creaute_NearbyPosition(int id, out float x, out float z)
        {
            if (!PlayerAvatarControl.HasPlayer)
            {
                throw new Exception("Creaute_NearbyPosition player = null");
            }

            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creaute_NearbyPosition o = null");
            }

            Vector3 from = PlayerAvatarControl.PlayerAvatar.ThisTransform.position;
            Vector3 to = o.ThisTransform.position;
            Vector3 delta = to - from;
            float magnitude = delta.magnitude;
            // The stand-off distance is both collision radii plus a 0.5 margin. For example, a
            // creature radius of 1 and a player radius of 0.5 give 2.
            float raidus = o.CollisionRadius + PlayerAvatarControl.PlayerAvatar.CollisionRadius + 0.5f;
            // This is the share of the current distance that the stand-off covers. With the player
            // at (0,0,0), the creature at (10,0,0) and a radius of 2, factor = 2 / 10 = 0.2. If
            // the two positions coincide, the float division gives infinity, and with a positive
            // radius that takes the branch below.
            float factor = raidus / magnitude;

            // A factor above 1 means the player already stands closer than the stand-off distance.
            // In that case the player's own x and z are returned with no CanMove check. A factor
            // of exactly 1 falls through, and the lerp below gives the same point.
            if (factor > 1f)
            {
                x = from.x;
                z = from.z;
                return;
            }

            // Lerp starts at the creature and moves toward the player by factor, giving the point
            // exactly one radius away from the creature. With the numbers above, (10,0,0) +
            // ((0,0,0) - (10,0,0)) * 0.2 = (8,0,0), so x = 8 and z = 0.
            Vector3 lerp = Vector3.Lerp(o.ThisTransform.position, from, factor);
            x = lerp.x;
            z = lerp.z;

            // The first candidate is kept only if MapHelper.CanMove accepts it with 1/4 as the
            // third argument. Otherwise the out values are overwritten by the next candidate.
            if (Helpers.MapHelper.CanMove(x, z, 1.0f / 4))
            {
                return;
            }

            // Transform.forward is a unit vector, so this candidate lies one world unit in front
            // of the creature along its facing. Only x and z are reported.
            lerp = o.ThisTransform.position + o.ThisTransform.forward;
            x = lerp.x;
            z = lerp.z;

            if (Helpers.MapHelper.CanMove(x, z, 1.0f / 4))
            {
                return;
            }

            // This is the last resort when neither candidate passes. The creature's own position
            // is returned without a CanMove check.
            x = o.ThisTransform.position.x;
            z = o.ThisTransform.position.z;
        }

        /// <summary>
        /// Returns an id rather than a bool: the EntityID of the first entity whose EntityType,
        /// converted to int, equals type. A result of 0 means nothing matched. With several
        /// matches, which one is first follows the enumeration order of EntityManager.Entities.
        /// </summary>
        public static int HasEntityOfType(int type)
        {
            var entities = EntityManager.Instance.Entities;
            foreach (var pair in entities)
            {
                var ent = pair.Value;
                // The enum is compared as an int, so type must be the numeric value of the entity
                // type. A value with no entity of that type runs the whole loop and yields 0.
                if ((int)ent.EntityType == type)
                {
                    return ent.EntityID;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads three positional settings from args. [0] goes to the static
        /// EntityCullRuleBook.s_maxUnCullPreUpdate, [1] to mCullOutInterval and [2] to
        /// mCullCheckInterval on the manager. A two-element array writes the first two values and
        /// then throws IndexOutOfRangeException at args[2]. Extra elements are ignored.
        /// </summary>
        public static void EntityCullManager_Intialize(int[] args)
        {
            EntityCullRuleBook.s_maxUnCullPreUpdate = args[0];
            EntityCullManager.Instance.mCullOutInterval = args[1];
            EntityCullManager.Instance.mCullCheckInterval = args[2];
        }

        /// <summary>
        /// Toggles one named block rule on the manager singleton. How an unknown name is handled is
        /// up to EntityCullManager.EnableBlockRule.
        /// </summary>
        public static void EntityCullManager_EnableBlockRule(string name, bool enable)
        {
            EntityCullManager.Instance.EnableBlockRule(name, enable);
        }

        /// <summary>
        /// Toggles one named cull rule on the manager singleton. Block rules have their own switch
        /// in EntityCullManager_EnableBlockRule.
        /// </summary>
        public static void EntityCullManager_EnableCullRule(string name, bool enable)
        {
            EntityCullManager.Instance.EnableCullRule(name, enable);
        }

        /// <summary>
        /// The condition string is forwarded unparsed together with the entity type. Any parsing or
        /// validation of it happens inside the manager.
        /// </summary>
        public static void EntityCullManager_SetBlockRule(string name, int entityType, string condition)
        {
            EntityCullManager.Instance.SetBlockRule(name, entityType, condition);
        }

        /// <summary>
        /// Forwards the monster rule settings unchanged. The set of monster types used by
        /// EntityMonsterCullRule is a separate static filled by
        /// EntityCullManager_SetMonsterCullTypes.
        /// </summary>
        public static void EntityCullManager_SetMonsterCullRule(string name, bool enabled, int radius, int maxCount, string cnd)
        {
            EntityCullManager.Instance.SetMonsterCullRule(name, enabled, radius, maxCount, cnd);
        }

        public static void EntityCullManager_SetMonsterCullTypes(int[] types)
        {
            // The set is replaced, not cleared, so types from an earlier call are dropped rather
            // than merged. If types is null, the new empty set is already in place when
            // types.Length throws.
            EntityMonsterCullRule.s_cullAbleMonsterType = new HashSet<int>();

            for (int i = 0; i < types.Length; ++i)
            {
                // HashSet.Add ignores repeats, so [3, 3, 5] leaves {3, 5}. An empty array leaves
                // the set empty.
                EntityMonsterCullRule.s_cullAbleMonsterType.Add(types[i]);
            }
        }

        /// <summary>
        /// Despite the EntityAttrCondition prefix, this calls the cull manager singleton like the
        /// other cull wrappers and passes uncullCount through unchanged.
        /// </summary>
        public static void EntityAttrCondition_ApplyRules(int uncullCount)
        {
            EntityCullManager.Instance.ApplyRules(uncullCount);
        }

        /// <summary>
        /// The other-player counterpart of the monster rule setter. It takes no condition string,
        /// so only name, enabled, radius and maxCount reach the manager.
        /// </summary>
        public static void EntityCullManager_SetOtherPlayerCullRule(string name, bool enabled, int radius, int maxCount)
        {
            EntityCullManager.Instance.SetOtherPlayerCullRule(name, enabled, radius, maxCount);
        }

        /// <summary>
        /// withShadow defaults to true, so a script that passes only isCull also sends true for the
        /// shadow flag.
        /// </summary>
        public static void EntityCullManager_SetIsCullAllEntity(bool isCull, bool withShadow = true)
        {
            EntityCullManager.Instance.SetIsCullAllEntity(isCull, withShadow);
        }

        /// <summary>
        /// A separate switch from SetIsCullAllEntity. How the two interact is decided inside
        /// EntityCullManager.
        /// </summary>
        public static void EntityCullManager_EnabledCull(bool isCull)
        {
            EntityCullManager.Instance.EnabledCull(isCull);
        }

        /// <summary>
        /// Sets a creation condition per entity type. Like the block rule, the condition is
        /// forwarded as an unparsed string.
        /// </summary>
        public static void EntityCullManager_SetEntityCreateCondition(int entityType, string condition)
        {
            EntityCullManager.Instance.SetEntityCreateCondition(entityType, condition);
        }

        /// <summary>
        /// Switches the manager between queued and immediate visibility handling. The queue timing
        /// comes from EntityCullManager_SetCullVisibleInterval.
        /// </summary>
        public static void EntityCullManager_SetIsQueueCullVisible(bool isQueue)
        {

            EntityCullManager.Instance.SetIsQueueCullVisible(isQueue);
        }

        /// <summary>
        /// The interval is stored by the manager as given. This function does not check the value's
        /// range or its unit.
        /// </summary>
        public static void EntityCullManager_SetCullVisibleInterval(float interval)
        {
            EntityCullManager.Instance.SetCullVisibleInterval(interval);
        }

        /// <summary>
        /// Passes the array reference itself. This code does not copy it, so what happens to later
        /// changes of the caller's array depends on the manager.
        /// </summary>
        public static void EntityCullManager_SetQueueVisibleFilterTypes(int[] types)
        {
            EntityCullManager.Instance.SetQueueVisibleFilterTypes(types);
        }

        /// <summary>
        /// Delegates to PlayerAvatarControl and makes no HasPlayer check here.
        /// </summary>
        public static void ClearCurrentSelectEffect()
        {
            PlayerAvatarControl.ClearCurrentSelectEffect();
        }

        //牺牲其他参数来节省接口
        public static bool Creature_RemoveBuff(int id, long BuffHandle)
        {
            // Removes the buff through RemoveBuffer using the handle as given. A true result only
            // means the creature was found, not that a buff with that handle existed.
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                Debug.LogErrorFormat("Creature_RemoveBuff unable to find creatue {0}", id);
                return false;
            }

            o.RemoveBuffer(BuffHandle);
            return true;
        }

        //牺牲其他参数来节省接口
        public static bool Creature_AddBuff(int id, int BuffID, long BuffHandle, int BuffLayer)
        {
            // Builds a NetWorkUnit.otherPlayerbufferStruct with only id, buff_handle and layer
            // filled in; the other fields keep the defaults of a new instance. As with removal,
            // true only reports that the creature was found.
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                Debug.LogErrorFormat("Creature_AddBuff unable to find creatue {0}", id);
                return false;
            }

            NetWorkUnit.otherPlayerbufferStruct tempBuf = new NetWorkUnit.otherPlayerbufferStruct();
            tempBuf.id = BuffID;
            tempBuf.buff_handle = BuffHandle;
            // The layer field is a byte, so BuffLayer is truncated in the default unchecked
            // context: 3 stays 3, 300 becomes 44 and -1 becomes 255.
            tempBuf.layer = (byte)BuffLayer;

            o.AddBuffer(tempBuf);

            return true;
        }

        //牺牲其他参数来节省接口
        public static long Creature_StartBuffEffect(int id, int BuffID)
        {
            // Plays a buff's visual effect through stateEffect without calling AddBuffer. It
            // returns the newly generated client handle, which Creature_EndBuffEffect needs to end
            // the effect. When the creature is missing, it returns 0 and no handle is generated.
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                Debug.LogErrorFormat("Creature_StartBuffEffect unable to find creatue {0}", id);
                return 0;
            }

            // The config is passed on exactly as BufferModel returns it. A BuffID the model does
            // not know is not checked at this point.
            ConfigData.buffconfig currentConfig = Singleton<BufferModel>.Instance().GetBuffer(BuffID);
            // The handle is generated only after the creature was found, so a failed lookup uses
            // up no handle.
            long clientHandle = BufferControl.GeneraterClientBufferHandle();

            // The last four arguments are fixed for every effect started through this function.
            // The script can only choose the creature and the buff id.
            o.stateEffect.StartBuff(clientHandle, currentConfig, true, -1, 0, 0);

            return clientHandle;
        }

        //牺牲其他参数来节省接口
        public static bool Creature_EndBuffEffect(int id, long BuffHandle)
        {
            // Ends the effect registered under BuffHandle, normally a value returned by
            // Creature_StartBuffEffect. True only reports that the creature was found.
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                Debug.LogErrorFormat("Creature_EndBuffEffect unable to find creatue {0}", id);
                return false;
            }

            o.stateEffect.EndBuff(BuffHandle);

            return true;
        }

        #region teleport api
        /// <summary>
        /// Passes the three arrays unchanged. How ids, flags and reasons line up with one another
        /// is decided by PlayerAvatarControl.SetTeleportDisabled.
        /// </summary>
        public static void PlayerAvatarControl_SetTeleportDisabled(int[] ids, bool[] flags, string[] disableReasons)
        {
            PlayerAvatarControl.SetTeleportDisabled(ids, flags, disableReasons);
        }

        /// <summary>
        /// A single flag applied through PlayerAvatarControl, as opposed to the per-id arrays of
        /// SetTeleportDisabled.
        /// </summary>
        public static void PlayerAvatarControl_SetAllTeleportDisabled(bool flag)
        {
            PlayerAvatarControl.SetAllTeleportDisabled(flag);
        }

        /// <summary>
        /// Writes two static fields directly, so the values apply to every later read by
        /// PlayerAvatarControl. Their units are whatever that class reads them as.
        /// </summary>
        public static void PlayerAvatarControl_SetTeleportCheckIntervals(int checkInterval, int reportErrorInterval)
        {
            PlayerAvatarControl.s_teleportCheckInterval = checkInterval;
            PlayerAvatarControl.s_disabledTeleportErrorInterval = reportErrorInterval;
        }

        //直接销毁所有玩家,一般处理在场景切换场景
        public static void KillAllEntities()
        {
            // Delegates the whole teardown to EntityManager. Nothing in this class is reset
            // alongside it.
            EntityManager.Instance.KillAllEntities();
        }
        #endregion

        #region AI 优化
        /// <summary>
        /// Updates the script options that Framework.CommonConfigModel returns for key. A null
        /// totable or change leaves the matching field untouched, so one list can be updated
        /// without resetting the other.
        /// </summary>
        public static void SetEntityDataControl(int key, int[] totable, int[] change)
        {
            var option = Framework.CommonConfigModel.GetEntityscriptoptions(key);
            if (totable != null)
            {
                // The array is copied into a new List, so later writes to the script's array do
                // not change the stored options.
                option.totable_options = new List<int>(totable);
            }
            if (change != null)
            {
                // A new set replaces the old one, and repeated ids in change collapse. An empty
                // array results in an empty lookup, while a null array skips this block entirely.
                option.attr_change_event_lookup = new HashSet<int>();
                for (int i = 0; i < change.Length; ++i)
                {
                    option.attr_change_event_lookup.Add(change[i]);
                }
            }
        }

        /// <summary>
        /// From here on, each creature wrapper throws when the id is unknown instead of logging and
        /// returning a default. The message joins the method name, "object not found" and the id
        /// with no separator, so id 42 gives "Creature_PauseAI object not found42".
        /// </summary>
        public static void Creature_PauseAI(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_PauseAI object not found" + id);
            }
            o.PauseAI();
        }

        /// <summary>
        /// Acts on any creature id, unlike PlayerAvatar_StopAIModule, which only reaches the
        /// registered avatar.
        /// </summary>
        public static void Creature_StopAI(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StopAI object not found" + id);
            }
            o.StopAI();
        }

        public static void Creature_ResumeAI(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ResumeAI object not found" + id);
            }
            o.ResumeAI();
        }

        /// <summary>
        /// Returns StartAI's own bool result unchanged. The casts to String and Int32 are identity
        /// conversions.
        /// </summary>
        public static bool Creature_StartAI(int id, string arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StartAI object not found" + id);
            }
            return o.StartAI((System.String)arg0, (System.Int32)arg1);
        }

        /// <summary>
        /// The three ints are forwarded positionally. Their meaning is defined by SetAIOption.
        /// </summary>
        public static void Creature_SetAIOption(int id, int arg0, int arg1, int arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetAIOption object not found" + id);
            }
            o.SetAIOption((System.Int32)arg0, (System.Int32)arg1, (System.Int32)arg2);
        }

        public static void Creature_ChangeBody(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ChangeBody object not found" + id);
            }
            o.ChangeBody((System.Int32)arg0);
        }

        /// <summary>
        /// C# allows any int to be cast to an enum, so arg0 reaches ChangeBodyPart as
        /// ActorSystem.eBodyParts even if no member has that value.
        /// </summary>
        public static void Creature_ChangeBodyPart(int id, int arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ChangeBodyPart object not found" + id);
            }
            o.ChangeBodyPart((ActorSystem.eBodyParts)arg0, (System.Int32)arg1);
        }

        /// <summary>
        /// Uses the same unchecked int-to-eBodyParts conversion as Creature_ChangeBodyPart.
        /// </summary>
        public static void Creature_RemoveBodyPart(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RemoveBodyPart object not found" + id);
            }
            o.RemoveBodyPart((ActorSystem.eBodyParts)arg0);
        }

        /// <summary>
        /// The Vector3 is a struct, so the caller receives a value, not a live reference to the
        /// creature's state.
        /// </summary>
        public static UnityEngine.Vector3 Creature_GetHitMassCenter(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetHitMassCenter object not found" + id);
            }
            return o.GetHitMassCenter();
        }

        public static void Creature_RemoveSkillUsage(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RemoveSkillUsage object not found" + id);
            }
            o.RemoveSkillUsage(arg0);
        }

        /// <summary>
        /// Passes the target point on and returns FindPath's bool result unchanged.
        /// </summary>
        public static bool Creature_FindPath(int id, UnityEngine.Vector3 arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FindPath object not found" + id);
            }
            return o.FindPath(arg0);
        }

        /// <summary>
        /// The floats and the int are forwarded in order, and CommandWalkXZ's result is converted
        /// to int for the caller.
        /// </summary>
        public static int Creature_CommandWalkXZ(int id, float arg0, float arg1, float arg2, int arg3)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CommandWalkXZ object not found" + id);
            }
            return (int)o.CommandWalkXZ((System.Single)arg0, (System.Single)arg1, (System.Single)arg2, (System.Int32)arg3);
        }

        /// <summary>
        /// The two flags are forwarded positionally. Their meaning belongs to StopMove.
        /// </summary>
        public static void Creature_StopMove(int id, bool arg0, bool arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StopMove object not found" + id);
            }
            o.StopMove((System.Boolean)arg0, (System.Boolean)arg1);
        }

        public static void Creature_StopMainCommand(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StopMainCommand object not found" + id);
            }
            o.StopMainCommand();
        }

        public static void Creature_CommandCollection(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CommandCollection object not found" + id);
            }
            o.CommandCollection((System.Int32)arg0);
        }

        public static void Creature_CommandHitReact(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CommandHitReact object not found" + id);
            }
            o.CommandHitReact((System.Boolean)arg0);
        }

        /// <summary>
        /// Both leading ints become GameState.Command enums through unchecked casts. arg2 and arg3
        /// pass through as plain ints.
        /// </summary>
        public static void Creature_SendCommandMessage(int id, int arg0, int arg1, int arg2, int arg3)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SendCommandMessage object not found" + id);
            }
            o.SendCommandMessage((GameState.Command.eCommandType)arg0, (GameState.Command.eCommandMessage)arg1, (System.Int32)arg2, (System.Int32)arg3);
        }

        /// <summary>
        /// The integer x and z values are passed to SetLocationXZCMeter as they are; this code does
        /// no conversion.
        /// </summary>
        public static void Creature_SetLocationXZCMeter(int id, int arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetLocationXZCMeter object not found" + id);
            }
            o.SetLocationXZCMeter((System.Int32)arg0, (System.Int32)arg1);
        }

        /// <summary>
        /// The float comes straight from GetBoundWidth. Height and the top and bottom points are
        /// read by the neighbouring wrappers.
        /// </summary>
        public static float Creature_GetBoundWidth(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetBoundWidth object not found" + id);
            }
            return o.GetBoundWidth();
        }

        public static float Creature_GetBoundHeight(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetBoundHeight object not found" + id);
            }
            return o.GetBoundHeight();
        }

        public static UnityEngine.Vector3 Creature_GetBoundTop(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetBoundTop object not found" + id);
            }
            return o.GetBoundTop();
        }

        /// <summary>
        /// CanLogicallyMount only reports a bool. The mount itself is started by Creature_Mount and
        /// undone by Creature_UnMount.
        /// </summary>
        public static bool Creature_CanLogicallyMount(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CanLogicallyMount object not found" + id);
            }
            return o.CanLogicallyMount();
        }

        public static void Creature_SetMonDelayTime(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetMonDelayTime object not found" + id);
            }
            o.SetMonDelayTime((System.Int32)arg0);
        }

        public static bool Creature_IsMounting(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsMounting object not found" + id);
            }
            return o.IsMounting();
        }

        /// <summary>
        /// arg0 is forwarded as an int. Whether mounting succeeded can be read afterwards through
        /// Creature_IsMounting.
        /// </summary>
        public static void Creature_Mount(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_Mount object not found" + id);
            }
            o.Mount((System.Int32)arg0);
        }

        public static void Creature_UnMount(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_UnMount object not found" + id);
            }
            o.UnMount((System.Boolean)arg0);
        }

        /// <summary>
        /// Returns the array GetAllBuffInfo produces. This wrapper makes no copy of it.
        /// </summary>
        public static int[] Creature_GetAllBuffInfo(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAllBuffInfo object not found" + id);
            }
            return o.GetAllBuffInfo((System.Int32)arg0);
        }

        /// <summary>
        /// Both the return value and arg1 come from GetBuffInfo. When the creature is missing, the
        /// exception is thrown before arg1 is assigned.
        /// </summary>
        public static int Creature_GetBuffInfo(int id, int arg0, out int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetBuffInfo object not found" + id);
            }
            return o.GetBuffInfo((System.Int32)arg0, out arg1);
        }

        /// <summary>
        /// The GetAttr wrappers differ only in result type: int, uint, float, long, ulong or
        /// string. In each of them, arg0 selects the attribute and is passed through unchanged.
        /// </summary>
        public static int Creature_GetAttrInt(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAttrInt object not found" + id);
            }
            return o.GetAttrInt((System.Int32)arg0);
        }

        public static uint Creature_GetAttrUInt(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAttrUInt object not found" + id);
            }
            return o.GetAttrUInt((System.Int32)arg0);
        }

        public static float Creature_GetAttrFloat(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAttrFloat object not found" + id);
            }
            return o.GetAttrFloat((System.Int32)arg0);
        }

        public static long Creature_GetAttrLong(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAttrLong object not found" + id);
            }
            return o.GetAttrLong((System.Int32)arg0);
        }

        public static ulong Creature_GetAttrULong(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAttrULong object not found" + id);
            }
            return o.GetAttrULong((System.Int32)arg0);
        }

        public static string Creature_GetAttrString(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetAttrString object not found" + id);
            }
            return o.GetAttrString((System.Int32)arg0);
        }

        /// <summary>
        /// The two flags are forwarded positionally to SetStealth.
        /// </summary>
        public static void Creature_SetStealth(int id, bool arg0, bool arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetStealth object not found" + id);
            }
            o.SetStealth((System.Boolean)arg0, (System.Boolean)arg1);
        }

        /// <summary>
        /// The four flags are forwarded positionally. Creature_GetRendererEnable reads back a
        /// single bool.
        /// </summary>
        public static void Creature_SetRendererEnable(int id, bool arg0, bool arg1, bool arg2, bool arg3)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetRendererEnable object not found" + id);
            }
            o.SetRendererEnable((System.Boolean)arg0, (System.Boolean)arg1, (System.Boolean)arg2, (System.Boolean)arg3);
        }

        public static bool Creature_GetRendererEnable(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetRendererEnable object not found" + id);
            }
            return o.GetRendererEnable();
        }

        /// <summary>
        /// Takes the same four-flag shape as Creature_SetRendererEnable but calls the separate
        /// SetVisible.
        /// </summary>
        public static void Creature_SetVisible(int id, bool arg0, bool arg1, bool arg2, bool arg3)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetVisible object not found" + id);
            }
            o.SetVisible((System.Boolean)arg0, (System.Boolean)arg1, (System.Boolean)arg2, (System.Boolean)arg3);
        }

        /// <summary>
        /// Sets selection through the SetSelectable method. Creature_IsSelectable_set writes the
        /// IsSelectable property instead.
        /// </summary>
        public static void Creature_SetSelectable(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetSelectable object not found" + id);
            }
            o.SetSelectable((System.Boolean)arg0);
        }

        public static void Creature_RefreshHUDCondition(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RefreshHUDCondition object not found" + id);
            }
            o.RefreshHUDCondition();
        }

        /// <summary>
        /// The speed is forwarded as a float with no range check here.
        /// </summary>
        public static void Creature_SetAnimatorSpeed(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetAnimatorSpeed object not found" + id);
            }
            o.SetAnimatorSpeed((System.Single)arg0);
        }

        public static void Creature_SwitchToBornAnimator(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SwitchToBornAnimator object not found" + id);
            }
            o.SwitchToBornAnimator();
        }

        public static void Creature_SwitchToNormalAnimator(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SwitchToNormalAnimator object not found" + id);
            }
            o.SwitchToNormalAnimator();
        }

        /// <summary>
        /// arg1 is cast to UnityEngine.AnimatorCullingMode, where 0 is AlwaysAnimate. Other ints
        /// are converted the same way without validation.
        /// </summary>
        public static void Creature_SwitchToAnimator(int id, int arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SwitchToAnimator object not found" + id);
            }
            o.SwitchToAnimator((System.Int32)arg0, (UnityEngine.AnimatorCullingMode)arg1);
        }

        /// <summary>
        /// Forwards an animation id, a flag and a float in that order to RunAnimator.
        /// </summary>
        public static void Creature_RunAnimator(int id, int arg0, bool arg1, float arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RunAnimator object not found" + id);
            }
            o.RunAnimator((System.Int32)arg0, (System.Boolean)arg1, (System.Single)arg2);
        }

        public static void Creature_RunAnimatorIdle(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RunAnimatorIdle object not found" + id);
            }
            o.RunAnimatorIdle();
        }

        public static void Creature_StopAnimator(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StopAnimator object not found" + id);
            }
            o.StopAnimator();
        }

        /// <summary>
        /// Both controller setters take integer ids and pass them through unchanged.
        /// </summary>
        public static void Creature_SetRuntimeAnimatorController(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetRuntimeAnimatorController object not found" + id);
            }
            o.SetRuntimeAnimatorController((System.Int32)arg0);
        }

        public static void Creature_SetAnimatorOverrideController(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetAnimatorOverrideController object not found" + id);
            }
            o.SetAnimatorOverrideController((System.Int32)arg0);
        }

        public static void Creature_ResetAnimation(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ResetAnimation object not found" + id);
            }
            o.ResetAnimation();
        }

        public static void Creature_ChangeWeapon(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ChangeWeapon object not found" + id);
            }
            o.ChangeWeapon((System.Int32)arg0);
        }

        /// <summary>
        /// The pose id and flag are forwarded positionally.
        /// </summary>
        public static void Creature_SetAnimationPose(int id, int arg0, bool arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetAnimationPose object not found" + id);
            }
            o.SetAnimationPose((System.Int32)arg0, (System.Boolean)arg1);
        }

        /// <summary>
        /// Unlike most wrappers here, this one takes the bool before the string. Both are passed on
        /// in that order.
        /// </summary>
        public static void Creature_HideBodyPart(int id, bool arg0, string arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_HideBodyPart object not found" + id);
            }
            o.HideBodyPart((System.Boolean)arg0, (System.String)arg1);
        }

        public static void Creature_HideWeapon(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_HideWeapon object not found" + id);
            }
            o.HideWeapon((System.Boolean)arg0);
        }

        /// <summary>
        /// Returns the int PlayEffect produces, after forwarding the name, an int and a flag.
        /// </summary>
        public static int Creature_PlayEffect(int id, string arg0, int arg1, bool arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_PlayEffect object not found" + id);
            }
            return o.PlayEffect((System.String)arg0, (System.Int32)arg1, (System.Boolean)arg2);
        }

        /// <summary>
        /// Both ids are forwarded in order. Creature_RemoveAnimationID takes only the first.
        /// </summary>
        public static void Creature_ReplaceAnimationID(int id, int arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ReplaceAnimationID object not found" + id);
            }
            o.ReplaceAnimationID((System.Int32)arg0, (System.Int32)arg1);
        }

        public static void Creature_RemoveAnimationID(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RemoveAnimationID object not found" + id);
            }
            o.RemoveAnimationID((System.Int32)arg0);
        }

        /// <summary>
        /// Switching and restoring are separate calls. Creature_RestoreMaterial takes no argument.
        /// </summary>
        public static void Creature_SwitchMaterial(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SwitchMaterial object not found" + id);
            }
            o.SwitchMaterial((System.Int32)arg0);
        }

        public static void Creature_RestoreMaterial(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RestoreMaterial object not found" + id);
            }
            o.RestoreMaterial();
        }

        /// <summary>
        /// The hair value is forwarded as a uint, so a negative number from the script cannot reach
        /// this signature.
        /// </summary>
        public static void Creature_UpdateHair(int id, uint arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_UpdateHair object not found" + id);
            }
            o.UpdateHair((System.UInt32)arg0);
        }

        public static void Creature_ChangeWing(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ChangeWing object not found" + id);
            }
            o.ChangeWing((System.Int32)arg0);
        }

        public static void Creature_SetOnGround(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetOnGround object not found" + id);
            }
            o.SetOnGround((System.Boolean)arg0);
        }

        /// <summary>
        /// The Now variants take one float fewer than their timed counterparts. Each returns the
        /// creature's own bool result unchanged.
        /// </summary>
        public static bool Creature_FaceToXZNow(int id, float arg0, float arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FaceToXZNow object not found" + id);
            }
            return o.FaceToXZNow((System.Single)arg0, (System.Single)arg1);
        }

        public static bool Creature_FaceToXZ(int id, float arg0, float arg1, float arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FaceToXZ object not found" + id);
            }
            return o.FaceToXZ((System.Single)arg0, (System.Single)arg1, (System.Single)arg2);
        }

        public static bool Creature_FaceToXZNowWithOffset(int id, float arg0, float arg1, float arg2, bool arg3)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FaceToXZNowWithOffset object not found" + id);
            }
            return o.FaceToXZNowWithOffset((System.Single)arg0, (System.Single)arg1, (System.Single)arg2, (System.Boolean)arg3);
        }

        /// <summary>
        /// Forwards four floats and a flag in order. It is the timed form of
        /// Creature_FaceToXZNowWithOffset, which takes one float fewer.
        /// </summary>
        public static bool Creature_FaceToXZWithOffset(int id, float arg0, float arg1, float arg2, float arg3, bool arg4)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FaceToXZWithOffset object not found" + id);
            }
            return o.FaceToXZWithOffset((System.Single)arg0, (System.Single)arg1, (System.Single)arg2, (System.Single)arg3, (System.Boolean)arg4);
        }

        /// <summary>
        /// The target entity id is a long, while the creature being turned is looked up by int. The
        /// target is not resolved here.
        /// </summary>
        public static bool Creature_FaceToEntity(int id, long arg0, float arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FaceToEntity object not found" + id);
            }
            return o.FaceToEntity((System.Int64)arg0, (System.Single)arg1);
        }

        public static bool Creature_FaceToEntityNow(int id, long arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_FaceToEntityNow object not found" + id);
            }
            return o.FaceToEntityNow((System.Int64)arg0);
        }

        public static void Creature_ChangeDir(int id, int arg0, bool arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ChangeDir object not found" + id);
            }
            o.ChangeDir((System.Int32)arg0, (System.Boolean)arg1);
        }

        /// <summary>
        /// Returns TurnTo's float result for the given x and z.
        /// </summary>
        public static float Creature_TurnTo(int id, float arg0, float arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_TurnTo object not found" + id);
            }
            return o.TurnTo((System.Single)arg0, (System.Single)arg1);
        }

        /// <summary>
        /// The prefix and visibility of the HUD are set by separate wrappers. This one only sets
        /// the prefab index.
        /// </summary>
        public static void Creature_SetHUDPrefabIndex(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetHUDPrefabIndex object not found" + id);
            }
            o.SetHUDPrefabIndex((System.Int32)arg0);
        }

        public static void Creature_SetHUDName(int id, string arg0, bool arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetHUDName object not found" + id);
            }
            o.SetHUDName((System.String)arg0, (System.Boolean)arg1);
        }

        public static void Creature_SetTaskIcon(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetTaskIcon object not found" + id);
            }
            o.SetTaskIcon((System.Int32)arg0);
        }

        /// <summary>
        /// The two strings are forwarded in order to SetGuildName.
        /// </summary>
        public static void Creature_SetGuildName(int id, string arg0, string arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetGuildName object not found" + id);
            }
            o.SetGuildName((System.String)arg0, (System.String)arg1);
        }

        /// <summary>
        /// Takes an int, not a bool. The value is passed unchanged to SetHUDActive.
        /// </summary>
        public static void Creature_SetHUDActive(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetHUDActive object not found" + id);
            }
            o.SetHUDActive((System.Int32)arg0);
        }

        public static void Creature_SetHUDPrefix(int id, bool arg0, string arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetHUDPrefix object not found" + id);
            }
            o.SetHUDPrefix((System.Boolean)arg0, (System.String)arg1);
        }

        public static void Creature_SetCountDown(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetCountDown object not found" + id);
            }
            o.SetCountDown((System.Int32)arg0);
        }

        public static void Creature_SetChat(int id, string arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetChat object not found" + id);
            }
            o.SetChat((System.String)arg0);
        }

        /// <summary>
        /// Shows a dialogue with a float argument. Creature_IsChatDialogueAvailable combines
        /// IsChatDialogue with the cool-down flag to decide whether another can be shown.
        /// </summary>
        public static void Creature_SetChatDialogue(int id, string arg0, float arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetChatDialogue object not found" + id);
            }
            o.SetChatDialogue((System.String)arg0, (System.Single)arg1);
        }

        /// <summary>
        /// Sets the cool-down time. Creature_IsChatDialogueCool and
        /// Creature_IsChatDialogueAvailable read the resulting cool-down state.
        /// </summary>
        public static void Creature_SetChatDialogueCoolTime(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetChatDialogueCoolTime object not found" + id);
            }
            o.SetChatDialogueCoolTime((System.Single)arg0);
        }

        public static bool Creature_IsChatDialogue(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsChatDialogue object not found" + id);
            }
            return o.IsChatDialogue();
        }

        /// <summary>
        /// Starts an emote by int id with a float. Creature_EndEmot ends one by id.
        /// </summary>
        public static void Creature_StartEmot(int id, int arg0, float arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StartEmot object not found" + id);
            }
            o.StartEmot((System.Int32)arg0, (System.Single)arg1);
        }

        public static void Creature_EndEmot(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_EndEmot object not found" + id);
            }
            o.EndEmot((System.Int32)arg0);
        }

        /// <summary>
        /// The HUD slot and sprite attachers share the same int, string, string shape but call
        /// different Creature methods.
        /// </summary>
        public static void Creature_AttachHUDSlot(int id, int arg0, string arg1, string arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_AttachHUDSlot object not found" + id);
            }
            o.AttachHUDSlot((System.Int32)arg0, (System.String)arg1, (System.String)arg2);
        }

        public static void Creature_AttachHUDSprite(int id, int arg0, string arg1, string arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_AttachHUDSprite object not found" + id);
            }
            o.AttachHUDSprite((System.Int32)arg0, (System.String)arg1, (System.String)arg2);
        }

        /// <summary>
        /// Forwards one flag and three strings positionally to SetTouXian.
        /// </summary>
        public static void Creature_SetTouXian(int id, bool arg0, string arg1, string arg2, string arg3)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetTouXian object not found" + id);
            }
            o.SetTouXian((System.Boolean)arg0, (System.String)arg1, (System.String)arg2, (System.String)arg3);
        }

        public static void Creature_SetDebug(int id, string arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetDebug object not found" + id);
            }
            o.SetDebug((System.String)arg0);
        }

        public static void Creature_SetHUDVisible(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetHUDVisible object not found" + id);
            }
            o.SetHUDVisible((System.Boolean)arg0);
        }

        public static void Creature_SetNameVisible(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetNameVisible object not found" + id);
            }
            o.SetNameVisible((System.Boolean)arg0);
        }

        /// <summary>
        /// Takes no arguments beyond the id and simply triggers PreCreateHUD.
        /// </summary>
        public static void Creature_PreCreateHUD(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_PreCreateHUD object not found" + id);
            }
            o.PreCreateHUD();
        }

        public static void Creature_ChangeBodyComponent(int id, int arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ChangeBodyComponent object not found" + id);
            }
            o.ChangeBodyComponent((System.Int32)arg0, (System.Int32)arg1);
        }

        /// <summary>
        /// Fade in and fade out are separate argument-free calls.
        /// </summary>
        public static void Creature_Fadein(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_Fadein object not found" + id);
            }
            o.Fadein();
        }

        public static void Creature_Fadeout(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_Fadeout object not found" + id);
            }
            o.Fadeout();
        }

        public static void Creature_HighLight(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_HighLight object not found" + id);
            }
            o.HighLight((System.Boolean)arg0);
        }

        /// <summary>
        /// The 2D, 3D and XZ position readers each call their own Creature method. The XZ form
        /// returns both values through out parameters.
        /// </summary>
        public static UnityEngine.Vector2 Creature_GetPosition2D(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetPosition2D object not found" + id);
            }
            return o.GetPosition2D();
        }

        public static UnityEngine.Vector3 Creature_GetPosition3D(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetPosition3D object not found" + id);
            }
            return o.GetPosition3D();
        }

        public static void Creature_GetPositionXZ(int id, out float arg0, out float arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetPositionXZ object not found" + id);
            }
            o.GetPositionXZ(out arg0, out arg1);
        }

        /// <summary>
        /// An overload with no coordinates. The four-argument form below also returns a value
        /// through arg2.
        /// </summary>
        public static bool Creature_DetectGround(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_DetectGround object not found" + id);
            }
            return o.DetectGround();
        }

        /// <summary>
        /// Distinguished from the one-argument overload only by parameter count. arg2 is assigned
        /// by the creature's DetectGround when the lookup succeeds.
        /// </summary>
        public static bool Creature_DetectGround(int id, float arg0, float arg1, out float arg2)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_DetectGround object not found" + id);
            }
            return o.DetectGround((System.Single)arg0, (System.Single)arg1, out arg2);
        }

        public static UnityEngine.Vector3 Creature_GetBoundBottom(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetBoundBottom object not found" + id);
            }
            return o.GetBoundBottom();
        }

        public static UnityEngine.Vector3 Creature_GetCameraFocusPosition(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_GetCameraFocusPosition object not found" + id);
            }
            return o.GetCameraFocusPosition();
        }

        /// <summary>
        /// Show and hide are separate calls, each taking its own flag.
        /// </summary>
        public static void Creature_ShowHPBar(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_ShowHPBar object not found" + id);
            }
            o.ShowHPBar((System.Boolean)arg0);
        }

        public static void Creature_HideHPBar(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_HideHPBar object not found" + id);
            }
            o.HideHPBar((System.Boolean)arg0);
        }

        /// <summary>
        /// Creature_IsObjActive reads back the state set through SetObjActive.
        /// </summary>
        public static void Creature_SetObjActive(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetObjActive object not found" + id);
            }
            o.SetObjActive((System.Boolean)arg0);
        }

        public static bool Creature_IsObjActive(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsObjActive object not found" + id);
            }
            return o.IsObjActive();
        }

        /// <summary>
        /// The duration is forwarded as a float. How it is measured is up to
        /// TemporaryDisableSelection.
        /// </summary>
        public static void Creature_TemporaryDisableSelection(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_TemporaryDisableSelection object not found" + id);
            }
            o.TemporaryDisableSelection((System.Single)arg0);
        }

        public static void Creature_SetCollider2DFlag(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetCollider2DFlag object not found" + id);
            }
            o.SetCollider2DFlag((System.Int32)arg0);
        }

        public static void Creature_SetupHUDDisplay(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_SetupHUDDisplay object not found" + id);
            }
            o.SetupHUDDisplay((System.Boolean)arg0);
        }

        public static void Creature_HideHUDDisplay(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_HideHUDDisplay object not found" + id);
            }
            o.HideHUDDisplay((System.Boolean)arg0);
        }

        /// <summary>
        /// Both ints are cast to Framework.eHUD_DisplayFlag without validation, so combined or
        /// undefined values pass through as they are.
        /// </summary>
        public static void Creature_RefreshHUDDisplay(int id, int arg0, int arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RefreshHUDDisplay object not found" + id);
            }
            o.RefreshHUDDisplay((Framework.eHUD_DisplayFlag)arg0, (Framework.eHUD_DisplayFlag)arg1);
        }

        /// <summary>
        /// Selection and deselection are separate calls with no arguments.
        /// </summary>
        public static void Creature_OnSelected(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_OnSelected object not found" + id);
            }
            o.OnSelected();
        }

        public static void Creature_OnDeselected(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_OnDeselected object not found" + id);
            }
            o.OnDeselected();
        }

        public static void Creature_StartBehaviorTree(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_StartBehaviorTree object not found" + id);
            }
            o.StartBehaviorTree((System.Int32)arg0);
        }

        /// <summary>
        /// Takes a tree id and a flag. Starting and restarting take only the id.
        /// </summary>
        public static void Creature_DisableBehaviorTree(int id, int arg0, bool arg1)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_DisableBehaviorTree object not found" + id);
            }
            o.DisableBehaviorTree((System.Int32)arg0, (System.Boolean)arg1);
        }

        public static void Creature_RestartBehaviorTree(int id, int arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RestartBehaviorTree object not found" + id);
            }
            o.RestartBehaviorTree((System.Int32)arg0);
        }

        /// <summary>
        /// The getters from here cast each property to its own type, an identity conversion, so the
        /// value reaches the caller unchanged.
        /// </summary>
        public static bool Creature_CanWalk(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CanWalk object not found" + id);
            }
            return (System.Boolean)o.CanWalk;
        }

        public static bool Creature_IsWalking(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsWalking object not found" + id);
            }
            return (System.Boolean)o.IsWalking;
        }

        public static bool Creature_IsRunningMainCommand(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsRunningMainCommand object not found" + id);
            }
            return (System.Boolean)o.IsRunningMainCommand;
        }

        public static bool Creature_IsRunningMoveCommand(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsRunningMoveCommand object not found" + id);
            }
            return (System.Boolean)o.IsRunningMoveCommand;
        }

        /// <summary>
        /// RunningMainCommandType is converted to an int for the caller.
        /// </summary>
        public static int Creature_RunningMainCommandType(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RunningMainCommandType object not found" + id);
            }
            return (System.Int32)o.RunningMainCommandType;
        }

        public static int Creature_CurrentAnimationID(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CurrentAnimationID object not found" + id);
            }
            return (System.Int32)o.CurrentAnimationID;
        }

        public static bool Creature_IsAnimationIdle(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsAnimationIdle object not found" + id);
            }
            return (System.Boolean)o.IsAnimationIdle;
        }

        public static float Creature_MoveSpeed(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_MoveSpeed object not found" + id);
            }
            return (System.Single)o.MoveSpeed;
        }

        /// <summary>
        /// Returns the value of the assignment expression, which in C# is arg0 itself, not a fresh
        /// read of MoveSpeed. If the property's setter adjusted the value, passing 3.5 would still
        /// return 3.5.
        /// </summary>
        public static float Creature_MoveSpeed_set(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_MoveSpeed_set object not found" + id);
            }
            return o.MoveSpeed = (System.Single)arg0;
        }

        public static bool Creature_IsMoving(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsMoving object not found" + id);
            }
            return (System.Boolean)o.IsMoving;
        }

        /// <summary>
        /// Uses the same return rule as Creature_MoveSpeed_set: the result is arg0, not a re-read
        /// of IsMoving.
        /// </summary>
        public static bool Creature_IsMoving_set(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsMoving_set object not found" + id);
            }
            return o.IsMoving = (System.Boolean)arg0;
        }

        public static float Creature_TurnSpeed(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_TurnSpeed object not found" + id);
            }
            return (System.Single)o.TurnSpeed;
        }

        /// <summary>
        /// The result is arg0 itself, per the assignment-expression rule described at
        /// Creature_MoveSpeed_set.
        /// </summary>
        public static float Creature_TurnSpeed_set(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_TurnSpeed_set object not found" + id);
            }
            return o.TurnSpeed = (System.Single)arg0;
        }

        public static bool Creature_IsDead(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsDead object not found" + id);
            }
            return (System.Boolean)o.IsDead;
        }

        public static bool Creature_IsInteractable(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsInteractable object not found" + id);
            }
            return (System.Boolean)o.IsInteractable;
        }

        /// <summary>
        /// Returns arg0 as assigned. Read IsInteractable through Creature_IsInteractable to get the
        /// property's own value.
        /// </summary>
        public static bool Creature_IsInteractable_set(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsInteractable_set object not found" + id);
            }
            return o.IsInteractable = (System.Boolean)arg0;
        }

        public static bool Creature_IsSelectable(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsSelectable object not found" + id);
            }
            return (System.Boolean)o.IsSelectable;
        }

        /// <summary>
        /// Writes the IsSelectable property directly, unlike Creature_SetSelectable, and returns
        /// arg0.
        /// </summary>
        public static bool Creature_IsSelectable_set(int id, bool arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsSelectable_set object not found" + id);
            }
            return o.IsSelectable = (System.Boolean)arg0;
        }

        public static bool Creature_IsNetworkStateBattle(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsNetworkStateBattle object not found" + id);
            }
            return (System.Boolean)o.IsNetworkStateBattle;
        }

        /// <summary>
        /// Two radii are exposed separately. Creaute_NearbyPosition uses CollisionRadius, not
        /// RadiusForSkillCollision.
        /// </summary>
        public static float Creature_RadiusForSkillCollision(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_RadiusForSkillCollision object not found" + id);
            }
            return (System.Single)o.RadiusForSkillCollision;
        }

        public static float Creature_CollisionRadius(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CollisionRadius object not found" + id);
            }
            return (System.Single)o.CollisionRadius;
        }

        public static float Creature_Dir(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_Dir object not found" + id);
            }
            return (System.Single)o.Dir;
        }

        /// <summary>
        /// Returns arg0 as assigned. Creature_TargetDir_set follows the same rule for TargetDir.
        /// </summary>
        public static float Creature_Dir_set(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_Dir_set object not found" + id);
            }
            return o.Dir = (System.Single)arg0;
        }

        public static float Creature_TargetDir(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_TargetDir object not found" + id);
            }
            return (System.Single)o.TargetDir;
        }

        public static float Creature_TargetDir_set(int id, float arg0)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_TargetDir_set object not found" + id);
            }
            return o.TargetDir = (System.Single)arg0;
        }

        /// <summary>
        /// CampValue is converted to an int for the caller.
        /// </summary>
        public static int Creature_CampValue(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_CampValue object not found" + id);
            }
            return (System.Int32)o.CampValue;
        }

        /// <summary>
        /// Returns the raw cool-down flag. Creature_IsChatDialogueAvailable combines it with
        /// IsChatDialogue and logs instead of throwing when the id is unknown.
        /// </summary>
        public static bool Creature_IsChatDialogueCool(int id)
        {
            Creature o = null;
            if (!Creature.GetObject(id, out o))
            {
                throw new Exception("Creature_IsChatDialogueCool object not found" + id);
            }
            return (System.Boolean)o.IsChatDialogueCool;
        }

        #endregion
    }
}
