/*
 * Behavior-tree task that plays the effect named by EffectID at Position, optionally attaches it
 * to the creature found from TargetHandle, and keeps a weak reference to it in RunningEffect.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameEffects;
using UnityCommon;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("特效播放,作用是在地图上播放一个特效，如果有TargetHandle就再某个实体上面播放一个动画")]
    [TaskCategory("特效")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/Effect.png")]
    public class PlayEffect : PlayEffectOnSelfActor
    {
        [Tooltip("游戏实体Handle，程序传入")]
        public SharedInt64 TargetHandle;

        public override void OnStart()
        {
            RemoveTimePassed = 0;

            long handle = TargetHandle.Value;
            GameLogic.Creature creature=null;
            // A zero handle means no target, so creature stays null and the effect plays
            // unattached; a nonzero handle that cannot be found ends the start without playing
            // anything.
            if (handle != 0 && GameLogic.EntityManager.Instance.FindEntity(handle, out creature) == false)
            {
                return;
            }

            // The LOD level comes from the target creature when one was found, otherwise from the
            // manager's default.
            EffectObject effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID.Value, creature != null ? creature.EffectLODLevel : (byte)GameEffectMgr.DefaultEffectLODLevel);
            if (effect != null)
            {
                Transform tsf = effect.transform;
                tsf.position = this.Position.Value;
                // Attach only when a target handle was given.
                if (handle != 0)
                {
                    AttachEffect(effect, creature);
                }
                RunningEffect = effect.ThisWeakPtr;
            }
            else
            {
                Debug.LogWarningFormat("unable to player Effect {0}", EffectID.Value);
            }
        }
    }
}
