/*
 * NPCBase drives a server-controlled creature from its network monster_attr record, which
 * SetEntityAttr casts from the base entity attribute. HP, body, position, speed, direction, title,
 * AI state bits and status flags are all read from that record. SetEntityAttr must therefore run
 * before InitProperty, InitVisible, Relocate, the AI state calls and the network state properties,
 * because those read attribute directly. Only HP, MAXHP, IsDead and BodyID check for null. Server
 * AI enter and leave calls set and clear one bit per AI type. Some of them also start a local turn
 * command or stop a cast, and HP rising from zero triggers a relive.
 */
using UnityEngine;
using UnityEngine.UI;
using TableConfig;
using GameState;
using GameState.Command;
using Common;
using ActorSystem;
using AdvancedInspector;
using LuaInterface;
using eEntityAIState = ConfigData.eEntityAIState;
using eServerAIType = ConfigData.eServerAIStateType;
using eEntityBaseAdkType = ConfigData.eEntityBaseAdkType;

namespace GameLogic
{
    [AdvancedInspector(false)]
    public class NPCBase : Creature
    {

        [AdvancedInspector.Inspect]
        [GroupAttribute("网络数据")]
        [DescriptorAttribute(Name = "属性")]
        [NoToLua]
        public NetWorkUnit.monster_attr attribute;

        /// <summary>
        /// mMonsterTitle and mMonsterAttackType are both unpacked from attribute.title in
        /// InitProperty.
        /// </summary>
        public int mMonsterTitle;
        public int mMonsterAttackType;

        public int mMonsterID = 0;

        public NPCBase()
            : base()
        {

        }

        //------------------------------------------------------
        //NetWorkInterface
        //------------------------------------------------------


        [HideInInspectorAttribute]
        public override ulong HP
        {
            get
            {
                if (attribute == null)
                    return 0;
                return attribute.hp;
            }
        }
        [HideInInspectorAttribute]
        public override ulong MAXHP
        {
            get
            {
                if (attribute == null)
                    return 0;
                return attribute.maxHP;
            }
        }
		/// <summary>
		/// With no record, or with a zero maxHP, the creature counts as alive. Otherwise it is dead
		/// when hp is zero or the death command is running.
		/// </summary>
		public override bool IsDead{
			get{
			if(attribute == null)
				return false;
			if(attribute.maxHP == 0)
				return false;
			return  attribute.hp ==0 || mIsDeadCommandRunning;
			}
		}

        public override int BodyID
        {
            get
            {
                if (attribute == null)
                    return 0;
                return attribute.body;
            }
        }

        public override void Relocate()
        {
            // Server coordinates and speed are scaled by 0.01, and the server y becomes world z.
            // For example, x = 1250 and y = 300 place the creature at X 12.5, Z 3.
            float scale = 0.01f;
            float posx = attribute.x * scale;
            float posz = attribute.y * scale;
            this._SetLocationXZ(posx, posz);

            this.MoveSpeed = (float)attribute.moveSpeed * scale;
        }

        public override void ChangeDir(int dir, bool now)
        {
            // A turn that is already running is stopped first, so it does not keep rotating
            // against the newly set direction.
            if (RunningMainCommand != null && RunningMainCommand.CommandTag == eCommandTag.eTurn)
                StopMainCommand();

            base.ChangeDir(dir, now);

        }

        bool ServerIdle()
        {
			int extraflag = 0;
			int delay = 2001;
			// Idle is passed to DoBehavior with no extra flag and the fixed value 2001, and the
			// method always reports success.
			DoBehavior(extraflag, delay);
			return true;
        }

        public override bool CommandIdle()
        {
            return ServerIdle();
        }

        public bool CommandTurn(float dir)
        {
            TargetDir = dir;
            StopMainCommand();

            // The turn runs as a generic command tagged eTurn, and that tag is how ChangeDir
            // recognizes it and stops it.
            AnyCommand command = AnyCommand.Create();
            command.Init(this, 2101, 0, 0);
            command.SetCommandTag(eCommandTag.eTurn);
            RunCommand(command);

            return true;
        }

        [NoToLua]
        public override void EnterServerAIState(byte AIType, long target, int extra0)
        {

            // This sets bit AIType in entity_ai_state. For example, AIType 3 ORs in 8.
            // LeaveServerAIState clears the same bit.
            attribute.entity_ai_state |= (1 << AIType);

            switch ((eServerAIType)AIType)
            {

                case eServerAIType.eSAIT_Idle:
                    {
                        // For idle, target packs one value in its upper 32 bits and another in its
                        // lower 32 bits.
                        Vector2 xy = new Vector2((int)(target >> 32), (int)target);
                    }
                    break;

                case eServerAIType.eSAIT_Target:
                    {
                        SetCurrentTarget(target);
                    }
                    break;
                case eServerAIType.eSAIT_Move:
                    {
                    }
                    break;
                case eServerAIType.eSAIT_Turn:
                    {
                        // For a turn, extra0 carries the direction.
                        CommandTurn((int)extra0);
                    }
                    break;
                case eServerAIType.eSAIT_Cast:
                    {

                    }
                    break;

            }
        }

        [NoToLua]
        public override void LeaveServerAIState(byte AIType)
        {

            // The mask clears only this AI type's bit. For example, AIType 3 gives ~8, which
            // leaves the other state bits untouched.
            int mask = ~(1 << AIType);
            attribute.entity_ai_state &= mask;

            switch ((eServerAIType)AIType)
            {

                case eServerAIType.eSAIT_Idle:
                    {
                    }
                    break;

                case eServerAIType.eSAIT_Target:
                    {

                    }
                    break;

                case eServerAIType.eSAIT_Move:
                    {
                    }
                    break;

                case eServerAIType.eSAIT_Cast:
                    {
                        // A main command is stopped only when it is a cast, so leaving the cast
                        // state never cancels a move or turn that happens to be running.
                        if (RunningMainCommandType == (byte)eMainCommand.eCast)
                        {
                            StopMainCommand();
                        }
                    }
                    break;

            }

        }

        public override void OnStateChange(uint new_value, uint old_value)
        {
            base.OnStateChange(new_value, old_value);

            bool waskick = (old_value & (uint)eEntityBaseAdkType.ENTITY_ADK_KICKBACK) != 0;
            bool iskick = (new_value & (uint)eEntityBaseAdkType.ENTITY_ADK_ALWAYSVISIBLE) != 0;

            if (waskick != IsRestats)
            {
                if (IsRestats)
                {
                }
            }
        }

        protected override bool IsNetworkStateKickable
        {
            get
            {
                return (attribute.state & (long)eEntityBaseAdkType.ENTITY_ADK_ALWAYSVISIBLE) != 0;
            }
        }
        protected override bool IsNetworkStateHitReact
        {
            get
            {
                return (attribute.state & (long)eEntityBaseAdkType.ENTITY_ADK_KICKBACK) != 0;
            }
        }
        /// <summary>
        /// Besides the DEAD flag in attribute.state, a running death command also reports the
        /// creature as dead, matching IsDead.
        /// </summary>
        protected override bool IsNetworkStateDead
        {
            get
            {
                return (attribute.state & (long)eEntityBaseAdkType.ENTITY_ADK_DEAD) != 0 || mIsDeadCommandRunning;
            }
        }
        public override bool IsNetworkStateBattle
        {
            get
            {
                return (attribute.state & (long)eEntityBaseAdkType.ENTITY_ADK_BATTLE) != 0;
            }
        }

        protected override void SetEntityAttr(NetWorkUnit.entity_attr attr)
        {
            base.SetEntityAttr(attr);
            // The as-cast yields null when the record is not a monster_attr. The null-guarded
            // getters then return 0 or false.
            attribute = mEntityAttr as NetWorkUnit.monster_attr;
        }

        public override void InitComponents(int behaviorCount, bool collider2D, bool collider3D)
        {
            base.InitComponents(behaviorCount, collider2D, collider3D);
            // An Actor component is added only when the object has none. The body and attachment
            // load callbacks are registered in either case.
            if (!m_hasActor)
            {
                actor = this.gameObject.AddComponent<Actor>();
            }
            m_actor.SetBodyLoadCallback(OnBodyPartChanged, OnAttachmentChanged);
        }

        public override void InitProperty()
        {
            base.InitProperty();
            ChangeDir(attribute.dir, true);
            Relocate();
            // The low 4 bits of title, minus 1, give the attack type, and the remaining higher
            // bits give the title. For example, title 35 (0x23) gives attack type 2 and title 2,
            // while a low nibble of 0 gives attack type -1.
            mMonsterAttackType = (int)((uint)(attribute.title << 28) >> 28) - 1;
            mMonsterTitle = (int)(attribute.title >> 4);
        }

        public override void InitVisible()
        {
            // A body of 0 leaves the current body unchanged.
            if (attribute.body != 0)
            {
                ChangeBody(attribute.body);
            }
            SupportCameraAction = true;
            SetupHUDDisplay(false);
        }


        public override void OnHPChange(ulong new_value, ulong old_value)
        {
            base.OnHPChange(new_value, old_value);

            // A relive happens only on the step from exactly 0 HP to a positive value, not on
            // every heal.
            if (new_value > 0 && old_value == 0) { CommandRelive(); }

        }

        public override void OnMoveSpeedChange(int new_value, int old_value)
        {
            // This uses the same 0.01 scaling as Relocate.
            MoveSpeed = (float)new_value * 0.01f;
        }

    }

}
