/*
 * Represents a pet NPC whose state comes mostly from attributes. Reviving queues an AnyCommand,
 * and the monster id and pet GUID are copied from attributes. The default move speed is borrowed
 * from the avatar defaults for FreeLand, and the right-hand weapon is loaded when the pet becomes
 * visible and swapped when the weapon attribute changes. Name colours are looked up in
 * ColorSettings using the decimal string of a numeric attribute.
 */
using UnityEngine;
using UnityCommon;
using LuaInterface;

namespace GameLogic
{
    /// <summary>
    /// 宠物
    /// </summary>
    [AdvancedInspector.AdvancedInspector(false)]
    public class Pet : NPCBase
    {
        public Pet()
        {
        }
        /// <summary>
        /// 属性系统通知
        /// </summary>
        [NoToLuaAttribute]
        public override void OnStateChange(uint new_value, uint old_value)
        {
            base.OnStateChange(new_value, old_value);
        }
        /// <summary>
        /// 初始化复活指令
        /// </summary>
        protected GameState.Command.AnyCommand DoneSetupCommandRelive()
        {
            // Builds an AnyCommand for this pet with spec value 2 and zero arguments; the caller
            // runs it.
            int specCommand = 2;
            GameState.Command.AnyCommand command = GameState.Command.AnyCommand.Create();
            command.Init(this, specCommand, 0, 0);
            return command;
        }

        /// <summary>
        /// 执行复活命令
        /// </summary>
        public override bool CommandRelive()
        {
            // Always returns true, since the revive is only queued here.
            GameState.Command.AnyCommand command = DoneSetupCommandRelive();
            RunCommand(command);
            return true;
        }

        /// <summary>
        /// 初始化属性
        /// </summary>
        public override void InitProperty()
        {
            base.InitProperty();
            GameState.PetModel pet_model = Singleton<GameState.PetModel>.Instance();
            // The attribute id is stored as the monster id.
            mMonsterID = (int)attribute.id;
        }

        public override void InitAIProperty()
        {
            // npc_func is stored as the pet GUID.
            mPetGUID = (int)attribute.npc_func;
            // 添加角色速度常量
            ConfigData.actorinitconfig defaultInit = Singleton<GameState.PlayerAvatarModel>.Instance().GetAvatarDefault((int)Framework.eActionDataID.FreeLand);
            // Default move speed is taken from the avatar init config for the FreeLand action
            // data.
            _mDefaultMoveSpeed = defaultInit.fMoveSpeed;
        }
        
        public override void InitVisible()
        {
            base.InitVisible();
            // 初始化武器
            LoadPetWeapon();
        }
        
        /// <summary>
        /// 加载宠物武器
        /// </summary>
        protected void LoadPetWeapon()
        {
            int weapon = (int)attribute.monster_weapon;
            // Loads only when an actor exists and the weapon id is positive, passing !IsVisible to
            // LoadAttachment.
            if (m_hasActor && 0 < weapon)
            {
                m_actor.LoadAttachment(ActorSystem.eBodyParts.HP_RH, weapon, !IsVisible);
            }
        }

        public override bool UIntAttrChangeHandler(int key, uint oldvalue)
        {
            bool bRet = base.UIntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                switch ((NetWorkUnit.monster_def)key)
                {
                    case NetWorkUnit.monster_def.P_PET_COLOR:
                        // The colour key is the value as a decimal string, so 3 looks up "3". This
                        // case returns true whatever the base returned.
                        uint pet_color = (uint)mEntityAttr.GetUInt((int)NetWorkUnit.monster_def.P_PET_COLOR);
                        Color color;
                        Singleton<Framework.ColorSettings>.Instance().GetColor(pet_color.ToString(), out color);
                        SetNameColor(color);
                        return true;
                }
            }
            return bRet;
        }

        [NoToLuaAttribute]
        public override bool IntAttrChangeHandler(int key, int oldvalue)
        {
            bool bRet = base.IntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                switch ((NetWorkUnit.monster_def)key)
                {
                    case NetWorkUnit.monster_def.P_MONSTER_WEAPON:
                        uint weaponID = mEntityAttr.GetUInt((int)NetWorkUnit.monster_def.P_MONSTER_WEAPON);
                        // The weapon is changed only when the id actually differs; this case
                        // returns true either way.
                        if (oldvalue != (long)weaponID)
                        {
                            ChangeWeapon((int)weaponID);
                        }
                        return true;
                }
            }
            return bRet;
        }

        public override void SetHUDName(string name, bool fadeout = false)
        {
            base.SetHUDName(name, fadeout);
            // pet_type is overwritten with namecolor before being used as the colour lookup key,
            // after the base has set the name.
            attribute.pet_type = attribute.namecolor;
            Color color;
            Singleton<Framework.ColorSettings>.Instance().GetColor(attribute.pet_type.ToString(), out color);
            SetNameColor(color);
        }

        //-------------------------------------------------------------------------
        //---------布局/变量-------------------------------------------------------
        //-------------------------------------------------------------------------

        public override bool IsDead { get { return false; } }

        [NoToLuaAttribute]
        public int FormationID = 0;

        /// <summary>
        /// Set from npc_func in InitAIProperty.
        /// </summary>
        [NoToLuaAttribute]
        public int mPetGUID = 0;
    }
}
