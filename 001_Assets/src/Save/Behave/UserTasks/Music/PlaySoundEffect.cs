/*
 * Plays a one-shot or looping sound by ID through SoundManager when the task starts, and succeeds
 * at once without waiting for the sound to end.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameCore;
using UnityCommon;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("播放音效")]
    [TaskCategory("音效")]
    [TaskIcon("Assets/Icons/PlaySoundEffect.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class PlaySoundEffect : BehaviorDesigner.Runtime.Tasks.Action
    {
        public SharedInt SoundID;
        public SharedBool MaskWithoutPlayer;
        public bool Loop = false;
        public int Priority = 0;
        [Tooltip("播放音效并将handleId存入游戏共享SoundHandleId")]
        public bool UseGameSharedSound = false;
        protected Creature mCreature = null;

        /// <summary>
        /// Runs once per task instance, so the bump is applied once: player-team sounds get
        /// Priority plus 100, capped at 999 (0 becomes 100, 950 becomes 999).
        /// </summary>
        public override void OnAwake() {
                       mCreature = gameObject.GetComponent<Creature>();
                       if(mCreature != null && mCreature.EntityType == ConfigData.eEntityType.ePlayerTeam)
                       {
                            Priority = Mathf.Min(Priority + 100,999);
                       }
        }

        public override void OnStart() {
            // With MaskWithoutPlayer set, only player-team or NPC-team creatures play the sound,
            // and a missing Creature skips it too.
            if (MaskWithoutPlayer.Value && (mCreature == null || (mCreature.EntityType != ConfigData.eEntityType.ePlayerTeam 
                && mCreature.EntityType != ConfigData.eEntityType.eNPCTeam)))
            {
                return;
            }
            // Keeps a single game-wide shared sound: the stored handle is stopped before a new one
            // starts, even when SoundID then plays nothing.
            if (UseGameSharedSound && SoundManager.sGameSharedHandleId > 0)
            {
                SoundManager.Instance.StopEffect(SoundManager.sGameSharedHandleId);     
            }
            // A SoundID of zero or less plays nothing.
            if (SoundID.Value > 0)
            {
                int handleId = SoundManager.Instance.PlayEffect(SoundID.Value, Loop,Priority);
                if (UseGameSharedSound)
                {
                    SoundManager.sGameSharedHandleId = handleId;
                }
            }
        }

        public override TaskStatus OnUpdate() {
            return TaskStatus.Success;
        }
    }
}
