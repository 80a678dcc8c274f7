/*
 * Plays EffectID on the Creature component of InputGameObject, or of the default object chosen by
 * GetDefaultGameObject, at that creature's detail level. It records the handle in EffectHandle,
 * registers it with the creature's entityWorld and attaches it to the creature.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameEffects;
using UnityCommon;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("PlayEffectOnActorGameObject")]
    [TaskCategory("特效")]
    [TaskIcon("Assets/Icons/PlayEffectOnSelfActor.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class PlayEffectOnActorGameObject : PlayEffectOnSelfActor
    {
        public SharedGameObject InputGameObject;
        public override void OnStart()
        {
            RemoveTimePassed = 0;

            GameObject go = GetDefaultGameObject(InputGameObject.Value);
            // The object must carry a Creature, because creature is used below without a null
            // check.
            GameLogic.Creature creature = go.GetComponent<GameLogic.Creature>();
            EffectObject effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID.Value, creature.EffectLODLevel);
            if (effect != null)
            {
                EffectHandle.Value = effect.Handle;
                // Registers the handle with the creature's world as well as storing it on the
                // task.
                creature.entityWorld.SaveEffectResoure(effect.Handle);
                AttachEffect(effect, creature);
            }
        }
    }
}
