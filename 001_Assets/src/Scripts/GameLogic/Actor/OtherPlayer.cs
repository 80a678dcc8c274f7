/*
 * Represents another player's avatar, mirroring server-fed attribute values. Attack speed, HP,
 * MaxHP and MP are read straight from attribute, and Relocate rebuilds the position and move speed
 * from hundredths. The camp value comes from PKModeControl and is recomputed when stand point,
 * team, guild or social attributes change, each time also refreshing HUD conditions. Death and
 * destruction release the attack first, while relive and born reset the billboard offset.
 */
using UnityEngine;
using LuaInterface;
using Framework;

namespace GameLogic
{
    /// <summary>
    /// Other player
    /// </summary>
    public class OtherPlayer : Avatar
    {
        public OtherPlayer()
        {
        }

        /// <summary>
        /// Attack speed comes from the attribute, scaled by Thousandths.
        /// </summary>
        [HideInInspector]
        public override float AttackSpeed { get { return attribute.attackSpeed * OptionInterface.Thousandths; } }
        // 生命
        public override ulong HP
        {
            get
            {
                // With no attribute yet, HP, MaxHP and MP all report 0; each value is cast to uint
                // before being returned.
                if (attribute == null)
                    return 0;
                return (uint)attribute.hp;
            }
        }
        // 最大生命
        public override ulong MAXHP
        {
            get
            {
                if (attribute == null)
                    return 0;
                return (uint)attribute.maxHP;
            }
        }
        public override uint MP
        {
            get
            {
                if (attribute == null)
                    return 0;
                return (uint)attribute.mp;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // AI state is initialised after the base Awake has run.
            InitAIState();
        }

        /// <summary>
        /// 销毁
        /// </summary>
        protected override void OnDestroy()
        {
            // The attack is released before the base teardown.
            RelieveAttack();
            base.OnDestroy();
        }

        /// <summary>
        /// 换装
        /// </summary>
        /// <param name="bodyID"></param>
        public override void ChangeBody(int bodyID)
        {
            base.ChangeBody(bodyID);
        }

        public override void ChangeDir(int dir, bool now)
        {
            base.ChangeDir(dir, now);
        }

        [NoToLuaAttribute]
        public override void OnCommandTeleportComplete()
        {
            base.OnCommandTeleportComplete();
            // After the base completes the teleport, EntityManager is told using this entity's
            // Handle.
            EntityManager.Instance.OnTeleportFinish(Handle);
        }

        /// <summary>
        /// 重定位
        /// </summary>
        public override void Relocate()
        {
            // Attribute coordinates are in hundredths: x 1250 becomes 12.5, and attribute y is
            // placed on the world Z axis.
            float currX = attribute.x * 0.01f;
            float currY = attribute.y * 0.01f;
            _SetLocationXZ(currX, currY);
            MoveSpeed = attribute.moveSpeed * 0.01f;
        }

        public override void RunCommand(GameState.Command.Command command)
        {
            base.RunCommand(command);
        }

        /// <summary>
        /// 执行复活命令
        /// </summary>
        public override bool CommandRelive()
        {
            // The base result is ignored and true is always returned; the HUD and selection are
            // restored and the billboard offset is cleared.
            base.CommandRelive();
            SetHUDVisible(true);

            SetSelectable(true);

            mBillBoardOffset = Vector3.zero;
            return true;
        }

        public override bool CommandBorn()
        {
            // The billboard offset is cleared before the base born logic runs.
            mBillBoardOffset = Vector3.zero;
            return base.CommandBorn();
        }

        public override bool CommandDead(int kick, bool dispear, long killer)
        {
            // The attack is released before dying, and the HUD is kept visible after the base
            // death.
            RelieveAttack();
            bool bRet = base.CommandDead(kick, dispear, killer);
            SetHUDVisible(true);
            return bRet;
        }

        private void InitBehaviors()
        {
            // Starts the behaviour tree from the OtherPlayerMachine group.
            InitialBehaviorTree((int)ConfigData.BehaviorMachineGroupType.OtherPlayerMachine);
        }

        private int OnBehaviorEvent(int which, string eventname)
        {
            return 0;
        }

        public override void OnStateChange(uint new_value, uint old_value)
        {
            base.OnStateChange(new_value, old_value);
        }

        public override void InitAIProperty()
        {
            // Unlike monsters, the camp comes from PKModeControl rather than from stand points
            // alone; team id is fixed at 2.
            _mCampValue = GameState.PKModeControl.GetCampType(this);
            _mTeamID = 2;
        }

        public override void InitVisible()
        {
            base.InitVisible();
            // The state effect 1005 is enabled only when the OtherPlayer_Enable_Dust option is on.
            if (OptionInterface.OtherPlayer_Enable_Dust)
            {
                mStateEffect.EnableEffect(1005, eEffectLODLevel.EffectLOD0, null);
            }
        }

        public override bool IntAttrChangeHandler(int key, int oldvalue)
        {
            bool bRet = base.IntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                var mkey = (NetWorkUnit.actor_def)key;
                switch (mkey)
                {
                    case NetWorkUnit.actor_def.P_STAND_POINT:
                        // 阵营变化
                        uint v = mEntityAttr.GetUInt(key);
                        // Only an actual value change recomputes the camp and refreshes HUD
                        // conditions.
                        if (v != oldvalue)
                        {
                            _mCampValue = GameState.PKModeControl.GetCampType(this);
                            SetCampValue(_mCampValue);
                            VELNOZO.HUDCanvasConditionConfig.Instance.RefreshHUDCondition(this);
                        }
                        break;
                }
            }
            return bRet;
        }

        public override bool UIntAttrChangeHandler(int key, uint oldvalue)
        {
            bool bRet = base.UIntAttrChangeHandler(key, oldvalue);
            if (attribute != null)
            {
                switch ((NetWorkUnit.actor_def)key)
                {
                    // Team, guild and social changes can all change PK camp, so they share the
                    // same recompute path.
                    case NetWorkUnit.actor_def.P_TEAM_ID:
                    case NetWorkUnit.actor_def.P_GUILD_ID:
                    case NetWorkUnit.actor_def.P_SOCIAL:
                        uint v = mEntityAttr.GetUInt(key);
                        if (v != oldvalue)
                        {
                            _mCampValue = GameState.PKModeControl.GetCampType(this);
                            SetCampValue(_mCampValue);
                            VELNOZO.HUDCanvasConditionConfig.Instance.RefreshHUDCondition(this);
                        }
                        break;
                }
            }
            return bRet;
        }

        #region 保护变量
        protected bool mIsDespawnSelf = false;
        protected float mDespawnDelay = 0.0f;
        #endregion
    }
}
