/*
 * Plays EffectID at the task's own EffectLODLevel and hangs it under InputGameObject, or the
 * default object when that is unset. AttachEffect places the effect and chooses the parent: either
 * the object itself, or a named child given by EffectHPName. With needRemove set, the handle is
 * also handed to the story system's effect list.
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
    [TaskIcon("Assets/Icons/PlayEffectOnActorGameObject.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class PlayEffectOnGameObject : PlayEffectBase
    {
        public SharedGameObject InputGameObject;
        public bool needRemove = false;
        public override void OnStart()
        {
            RemoveTimePassed = 0;

            GameObject go = GetDefaultGameObject(InputGameObject.Value);
            EffectObjectBase effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID.Value, (byte)EffectLODLevel);
            if (effect != null)
            {
                EffectHandle.Value = effect.Handle;
                // Runs before the needRemove registration, so a registered effect has already been
                // placed.
                AttachEffect(effect, go);
                if (needRemove)
                {
                    Framework.StorySystem.Instance.AddEffectID(effect.Handle);
                }
            }
        }



        protected void AttachEffect(EffectObjectBase effect, GameObject go)
        {
            // Unity's bool conversion treats a destroyed object like null, so the effect is then
            // left wherever PlayEffect put it.
            if (go)
            {
                Transform effectTransform = effect.transform;

                Vector3 position = Position.Value;
                // A zero vector means "no position given", so an effect can't be placed exactly at
                // the world origin this way.
                if (position.Equals(Vector3.zero) == false)
                {
                    effectTransform.position = position;
                }

                string hpName = EffectHPName.Value;
                if (string.IsNullOrEmpty(hpName))
                {
                    // With worldPositionStays false the effect keeps its local position, rotation
                    // and scale under the new parent rather than its world pose.
                    effectTransform.SetParent(go.transform, false);
                }
                else
                {
                    // Transform.Find matches a child name or a slash-separated path; when nothing
                    // matches, the effect stays unparented.
                    Transform tmpTransform = go.transform.Find(hpName);
                    if (tmpTransform != null)
                    {
                        effectTransform.SetParent(tmpTransform.transform, false);
                    }
                }
            }
        }
    }
}
