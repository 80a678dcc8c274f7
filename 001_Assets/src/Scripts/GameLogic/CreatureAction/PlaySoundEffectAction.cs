/*
 * Starts and stops sound effects through GameCore.SoundManager. PlaySoundEffectAction plays the
 * sound id from shared slot 0 when it starts, with a higher priority for player creatures. It can
 * also own the single game-wide handle kept in SoundManager.sGameSharedHandleId, and starting a
 * new shared sound stops the one held there. StopSoundEffectAction stops either that shared
 * handle, clearing it, or a handle from its own shared slot 0. Both actions finish on their first
 * update.
 */
using GameLogic;
using UnityEngine;
using ConfigData;

namespace ActionSystem
{

    public class PlaySoundEffectAction : Action
    {
        public PlaySoundEffectAction()
        {
        }

        /// <summary>
        /// sound id for play
        /// </summary>
        public int SoundID
        {
            get { return GetSharedVariable<int>(0); }
            set { SetSharedVariable(0, value); }
        }
        public bool Loop = false;
        public int Priority;

        public bool MaskWithoutPlayer
        {
            get { return GetSharedVariable<bool>(1); }
            set { SetSharedVariable(1, value); }
        }

        public bool UseGameSharedSound = false;

        public override ActionType typeid
        {
            get { return ActionType.PlaySoundEffect; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            // Serialized order: Loop, Priority, UseGameSharedSound.
            Loop = data.ReadBool();
            Priority = data.ReadInt32();
            UseGameSharedSound = data.ReadBool();
        }

        public override void OnAwake()
        {
            // Player creatures get 100 added to the priority, capped at 999, so 50 becomes 150 and
            // 950 becomes 999. Other creatures, or no creature, keep the value that was read.
            if (mCreature != null && mCreature.EntityType == eEntityType.eEntityType_Player)
            {
                Priority = Mathf.Min(Priority + 100, 999);
            }
        }

        public override void OnStart()
        {
            // With MaskWithoutPlayer set, only player and ally creatures play the sound; mCreature
            // must be non-null on this path.
            if (MaskWithoutPlayer && mCreature.EntityType != eEntityType.eEntityType_Player 
                && mCreature.EntityType != eEntityType.eEntityType_Ally )//boss定制化需求，只有主角和他们的召唤兽播放特效时才想要出现大招保护。
            {
                return;//既不是主角，也不是主角召唤出来的生物时，隔离大招特效表现，否则就主角的特效开关不好控制，现在逻辑修改否则降低特效开关风险。
            }

            // Stopping the old sound before playing keeps at most one shared sound running; a zero
            // handle means none is held.
            if (UseGameSharedSound 
                && GameCore.SoundManager.sGameSharedHandleId > 0)
            {
                // cleanup
                GameCore.SoundManager.Instance.StopEffect(GameCore.SoundManager.sGameSharedHandleId);
            }

            // A SoundID of zero or less plays nothing, though a shared sound may already have been
            // stopped above.
            if (SoundID > 0)
            {
                var id = GameCore.SoundManager.Instance.PlayEffect(SoundID, Loop, Priority);
                if(UseGameSharedSound)
                {
                    // cache new pending generated id
                    GameCore.SoundManager.sGameSharedHandleId = id;
                }
            }
        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }


        public override void OnEnd()
        {
        }

        public override void OnActionRunnerComplete()
        {
            
        }

        public override void OnRecycle()
        {
            base.OnRecycle();
        }
    }


    public class StopSoundEffectAction : Action
    {
        public StopSoundEffectAction()
        {
        }
        public int HandleId
        {
            get { return GetSharedVariable<int>(0); }
            set { SetSharedVariable(0, value); }
        }

        public bool UseGameSharedSound = false;

        public override ActionType typeid
        {
            get { return ActionType.StopSoundEffect; }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            UseGameSharedSound = data.ReadBool();
        }

        public override void OnAwake()
        {
            
        }

        public override void OnStart()
        {
            int target;
            if (UseGameSharedSound)
            {
                // The handle is taken and then zeroed, so a second stop in a row finds 0 and does
                // nothing.
                target = GameCore.SoundManager.sGameSharedHandleId;
                GameCore.SoundManager.sGameSharedHandleId = 0;
            }
            else
            {
                target = HandleId;
            }

            // Zero or negative handles are ignored.
            if(target > 0)
            {
                GameCore.SoundManager.Instance.StopEffect(target);
            }
            
        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }


        public override void OnEnd()
        {

        }

        public override void OnActionRunnerComplete()
        {

        }

        public override void OnRecycle()
        {
            base.OnRecycle();
        }

    }

}
