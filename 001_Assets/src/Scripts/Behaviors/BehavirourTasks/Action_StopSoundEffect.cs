/*
 * Stops one sound effect through SoundManager and succeeds at once. The handle comes from HandleId
 * or, when UseGameSharedSound is set, from the static game-wide shared handle.
 */
using UnityEngine;
using GameCore;
using GameLogic;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/StopSoundEffect.png")]
    [TaskCategory("音效")]
    [TaskDescription("终止音效")]
    public class StopSoundEffect : Action
    {
        public SharedInt HandleId;
        [Tooltip("停止游戏共享SoundHandleId的音效，true时HandleId将无效")]
        public bool UseGameSharedSound = false;

        protected Creature mCreature;

        public override void OnAwake()
        {

        }
        public override void OnStart()
        {
			int handleId = 0;
			if (UseGameSharedSound)
			{
				handleId = SoundManager.sGameSharedHandleId;
				// Taking the shared handle also zeroes it, so that sound is stopped once and later
				// tasks find nothing to stop.
				SoundManager.sGameSharedHandleId = 0;
			}
			else
			{
				handleId = HandleId.Value;
			}
			// Handles of zero or below mean no sound, so StopEffect is skipped.
			if (handleId > 0)
			{
				SoundManager.Instance.StopEffect(handleId);
			}
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
