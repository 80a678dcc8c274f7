/*
 * Client-side pet for the player: it sets team 1 and the player's friendly camp, builds its AI
 * from a config chosen by the attribute's npc_func, and routes skill commands to the client skill
 * path. InitAIProperty must call SetupAIParams before InitAIState, because InitAIState reads the
 * aware range from the module that SetupAIParams creates. Teleporting pauses the AI until the
 * teleport-complete callback resumes it. Reliving runs a command whose completion restarts the AI
 * in the idle state.
 */
using System;
using UnityEngine;
using Protocol;
using GameLogic.Combat;
using NetWorkUnit;
using EntityModule;
using GameCore;
using GameState;
using GameState.Command;
using GameState.AI;
using ConfigData;
using Framework;
using UnityCommon;
using SceneMap;

namespace GameLogic
{
    [AdvancedInspector.AdvancedInspector(false)]
    public class PlayerPet : Pet
    {
        [AdvancedInspector.Group("debug")]
        public int AIConfigID;

        public PlayerPet() : base()
        {
        }

        /// <summary>
        /// The stored attack speed is scaled by a thousandth, so 1500 becomes 1.5.
        /// </summary>
        public override float AttackSpeed { get { return attribute.attackSpeed * 0.001f; } }

        protected override void Awake()
        {
            base.Awake();
            _mTeamID = 1;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void SetupAIParams()
        {
            var model = Singleton<PetModel>.Instance();
            AIConfigID = (int)attribute.npc_func;

            var aiconfig = model.GetAIConfig(AIConfigID, 0);

            mAIModule = new AIModule(aiconfig);
        }

        protected override void DespawnSelf(float delay = 0.0f)
        {
            base.DespawnSelf(delay);
        }

        public override bool CommandSkill(int skillID, int skillLevel, bool isChainSkill, long targetHandle = 0, float targetX = (float)(-1.0f), float targetZ = (float)(-1.0f))
        {
            return CommandClientSkill(skillID, skillLevel, isChainSkill, targetHandle, targetX, targetZ);
        }

        public override bool CommandDead(int kick, bool dispear, long killer)
        {
            var result = base.CommandDead(kick, dispear, killer);
            return result;
        }

        public override int AddBuffer(NetWorkUnit.otherPlayerbufferStruct buff)
        {
            var result = base.AddBuffer(buff);
            return result;
        }

        public override void RemoveBuffer(long handle)
        {
            base.RemoveBuffer(handle);
        }

        void DoneRelive()
        {
            StartAI("idle");
        }

        public override bool CommandRelive()
        {
            base.CommandRelive();
            var cmdAny = DoneSetupCommandRelive();
            // The callback is attached before the command runs, so it is in place when the command
            // completes.
            cmdAny.SetCompleteCallback(DoneRelive);
            RunCommand(cmdAny);
            return true;
        }

        public override void OnHPChange(UInt64 old_value, UInt64 new_value)
        {
            base.OnHPChange(old_value, new_value);
        }

        public override bool CommandTeleport(float x, float y, int skid, int bid, int dir, bool isTeleported)
        {
            PauseAI();
            var result = base.CommandTeleport(x, y, skid, bid, dir, isTeleported);
            return result;
        }

        [LuaInterface.NoToLua]
        public override void OnCommandTeleportComplete()
        {
            base.OnCommandTeleportComplete();
            ResumeAI();
        }

        protected override void InitAIState()
        {
            float awareRange = mAIModule.mAIConfig.Get_awareRange();
            
            // Reuses the state manager component if the object already has one, otherwise adds it.
            mAIState = gameObject.GetComponent<GameState.AI.AIStateManagerBehavior>();
            if (mAIState == null)
                mAIState = gameObject.AddComponent<GameState.AI.AIStateManagerBehavior>();

            // The follow manager and the wait manager get the same aware range, and the AI then
            // starts in the Wait manager.
            var stateManager = new GameState.AI.AIPetFollowStateManager();
            stateManager.AverageAwareRange = awareRange;
            mAIState.AddManager(stateManager);

            var waitManager = new GameState.AI.AIPetStateManager();
            waitManager.AverageAwareRange = awareRange;

            mAIState.AddManager(waitManager);
                                                
            mAIState.InitAI(this);

            mAIState.ChangeManager(GameState.AI.AIState.Wait);
            mHasAIState = true;
        }

        public override void InitAIProperty()
        {
            // This camp value has no own flag; SetCampValue adds it.
            _mCampValue = EntityDefines.CampPlayerFriendlyValue;
            _mTeamID = 1;

            SetupAIParams();

            InitAIState();
        }

        /// <summary>
        /// The argument is ignored: the camp is always friendly plus the own flag. Shift binds
        /// tighter than OR, so the collider flag is camp | (1 &lt;&lt; type); entity type 3, for
        /// example, adds bit value 8.
        /// </summary>
        public override void SetCampValue(int val)
        {
            _mCampValue = EntityDefines.CampPlayerFriendlyValue + EntityDefines.CampPlayerOwnFlag;
            SetCollider2DFlag(_mCampValue | 1 << (int)mEntityAttr.type);
        }

    }
}
