/*
 * NPC narrows NPCBase to a neutral creature. While its death command is running it refuses every
 * new command, and during AI setup it takes the neutral camp and selection effect type 3. Its
 * name, despawn and immediate despawn behaviour pass straight through to the base class.
 */
using LuaInterface;
using UnityEngine;
using GameState;
using EntityUnion = NetWorkUnit.EntityUnion;
using EntityType = NetWorkUnit.EntityType;
using eEntityType = ConfigData.eEntityType;
using eCommandTag = GameState.Command.eCommandTag;
using EntityStateSwitch = NetWorkUnit.EntityBase.EntityStateSwitch;
using ByteBuffer = ProtoBuf.ByteBuffer;

namespace GameLogic
{
    public class NPC : GameLogic.NPCBase
    {
		[NoToLuaAttribute]
		public string mNpcActivedFunc = string.Empty;

        public NPC() : base()
        {

        }

        public override string EntityName
        {
            get
            {
                return mEntityName;
            }
        }

        protected override void DespawnSelf(float delay = 0f)
        {
            if (IsDead && delay == 0f)
            {
            }
			base.DespawnSelf(delay);
        }

        protected override void DespawnSelfImmediate()
        {
            base.DespawnSelfImmediate();
        }

        /// <summary>
        /// While mIsDeadCommandRunning is set, each incoming command is dropped before it reaches
        /// the base runner, so nothing can interrupt the death sequence once it has started.
        /// </summary>
        public override void RunCommand(GameState.Command.Command command)
        {
            if (mIsDeadCommandRunning)
            {
                return;
            }
            base.RunCommand(command);
        }

        public override void InitAIProperty()
        {
            // The camp is fixed to the neutral value here rather than taken from the server data,
            // and no team ID is assigned.
            _mCampValue = ConfigData.EntityDefines.CampNeutralValue;
            SelectEffectType = 3;
        }
    }
}
