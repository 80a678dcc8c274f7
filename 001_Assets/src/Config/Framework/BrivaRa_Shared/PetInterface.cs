/*
 * Tracks the player's battle pets and handles server packets about pet skill use.
 * StartupApplication must run first: it builds one pet list per formation position and registers
 * the packet handler. RegisterBattlePlayerPet and UnRegisterBattlePlayerPet keep a flat list and
 * those per-position lists in step, and StartAI and FormationChanged walk the flat list. Packets
 * are decoded into four values, and the skill type in the first value decides which handler path
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using GameState;
using GameLogic;
using Data;
using NetWorkUnit;
using Common;

namespace Framework
{
    public static class PetInterface
    {
        public static bool IsStartAIAsGroup = false;
        public static List<GameLogic.PlayerPet> mBattlePlayerPet = new List<PlayerPet>();
        /// <summary>
        /// Holds one list per eFORMATION_POS value below END, indexed by position. It stays empty
        /// until StartupApplication fills it.
        /// </summary>
        static List<List<PlayerPet>> mBattlePetOfAttackType = new List<List<GameLogic.PlayerPet>>();

        public static void StartupApplication()
        {
            // Calling this twice would add a second set of lists, so it should run only once.
            for (int i = 0; i < (int)eFORMATION_POS.END; ++i)
                mBattlePetOfAttackType.Add(new List<GameLogic.PlayerPet>());

            NetworkManager.Instance.Register((byte)Protocols.Protocol_34.TYPE, (byte)Protocols.Protocol_34.pro_recv_15, Recv_PetUseSkill);
        }

        public static void Recv_PetUseSkill(byte param_1, ushort param_2, int param_3, long param_4)
        {
            // This overload acts only on USE_SPELL. It ends the skill on the entity given by
            // param_4 and does nothing if no such entity exists.
            if (param_1 == (byte)eUSE_TYPE_SKILL.USE_SPELL)
            {
                Creature ce = null;
                var isFind = EntityManager.Instance.FindEntity(param_4, out ce);
                if (isFind)
                {
                    ce.OnSkillUse_END((int)param_2, 0.0f, false);
                }
            }
        }

        public static void ClearBattlePlayerPets()
        {
            mBattlePlayerPet.Clear();
        }

        public static void RegisterBattlePlayerPet(GameLogic.PlayerPet pet, int petPosType, bool setupformation)
        {
            mBattlePlayerPet.Add(pet);

            int index = (int)petPosType;
            // An out-of-range position falls back to bucket 0. For example, petPosType -1 or END
            // lands in list 0. Before StartupApplication the list count is 0, so even index 0
            // would throw.
            if (index < 0 || index >= mBattlePetOfAttackType.Count)
                index = 0;

            List<GameLogic.PlayerPet> curlist = mBattlePetOfAttackType[index];
            // Nothing checks for duplicates, so registering the same pet twice stores it twice in
            // both lists.
            curlist.Add(pet);

            if (setupformation)
            {
                pet.FormationID = (int)petPosType;
                SetupFormation(pet);
            }
        }

        public static void SetupFormation(GameLogic.PlayerPet pet)
        {
            var player = PlayerAvatarControl.PlayerAvatar;
            // The formation is set up only when a player avatar exists. Positions are captured
            // around the avatar's current position.
            if (PlayerAvatarControl.HasPlayer)
            {
                var curposlist = player.CapturePosition(player.ThisTransform.position);
                UpdateFormation(pet, curposlist);
            }
        }

        internal static void UpdateFormation(PlayerPet pet, List<ActorSystem.FormationUnit> plist)
        {
        }

        //取消注册战斗宠物
        public static void UnRegisterBattlePlayerPet(GameLogic.PlayerPet pet, int petPosType)
        {
            int index = (int)petPosType;
            // This uses the same fallback as registration, so a pet registered with a bad position
            // is removed from bucket 0. List.Remove drops only the first match.
            if (index < 0 || index >= mBattlePetOfAttackType.Count)
                index = 0;
            mBattlePlayerPet.Remove(pet);

            List<GameLogic.PlayerPet> curlist = mBattlePetOfAttackType[index];
            curlist.Remove(pet);
        }
        //开启战斗宠物AI
        public static void StartAI(string sname, int Index = -1)
        {
            // The group flag is set before the loop runs, even when the list is empty.
            IsStartAIAsGroup = true;
            for (int i = 0; i < mBattlePlayerPet.Count; ++i)
            {
                var pet = mBattlePlayerPet[i];
                if (pet != null)
                    pet.StartAI(sname, Index);
                else
                    Debug.LogWarningFormat("PlayerPet = null StartAI {0}", i);
            }
        }

        static void Recv_PetUseSkill(NetPacket np)
        {
            byte param_1;
            ushort param_2;
            int param_3;
            long param_4;
            // Reads the four values out of the packet in order, then hands them to the shared
            // handler.
            Protocols.Protocol_34.Protocol_15_recv(np, out param_1, out param_2, out param_3, out param_4);
            Handle_PetUseSkill(param_1, param_2, param_3, param_4);
        }

        public static void Handle_PetUseSkill(byte param_1, ushort param_2, int param_3, long param_4)
        {
            if (param_1 == (byte)eUSE_TYPE_SKILL.USE_TYPE_SKILL)
            {
                GameLogic.Creature ce = null;

                // The skill is looked up before the entity, because the text-flow step below needs
                // it even when the entity is not found.
                ConfigData.skillconfig skill = UnityCommon.Singleton<SkillModel>.Instance().GetSkill((int)param_2, true);

                var isFind = EntityManager.Instance.FindEntity(param_4, out ce);
                if (isFind)
                {
                    // Skills with a triggered behavior are sent back as a server skill command.
                    // Other skills clear the common cooldown offset and end locally using unscaled
                    // time.
                    if (skill.triggeredSkillBehavior > 0)
                    {
                        ce.CommandServerSkill((int)param_2, 0, 0, 0f, 0f, 0f, 0);
                    }
                    else
                    {
                        ce.mSkillModule.SetCommonCDOffset(0f);
                        ce.OnSkillUse_END((int)param_2, Time.unscaledTime, true);
                    }
                }

                // The floating text shows the skill id at a fixed scale of 200. It spawns whether
                // or not the entity was found.
                if (0 < skill.textFlow && VELNOZO.CSGUIHUDTextCanvas.Instance != null)
                {
                    var textScale = 200;
                    VELNOZO.CSGUIHUDTextCanvas.Instance.SpawnSpriteText(textScale, Vector3.zero, param_2.ToString(), Vector3.zero, 0);
                }


            }
        }

        //######队形控制########

        internal static void FormationChanged(List<ActorSystem.FormationUnit> poslist)
        {
            for (int i = 0; i < mBattlePlayerPet.Count; ++i)
            {
                var pet = mBattlePlayerPet[i];
                // Every battle pet is moved to the TOP position, which replaces the FormationID
                // set at registration.
                pet.FormationID = (int)eFORMATION_POS.TOP;
                PetInterface.UpdateFormation(pet, poslist);
            }
        }

        internal static void SetupFormationPos(List<PlayerPet> pets, List<ActorSystem.FormationUnit> list0, List<ActorSystem.FormationUnit> list1, List<ActorSystem.FormationUnit> list2)
        {
        }
    }
}
