/*
 * Plays or looks up an effect for this GameObject's Creature and attaches it to that creature.
 * OnStart chooses by EffectGUIDAccessor: Set plays a new effect and tags it with EffectGUID, Get
 * reuses one found by EffectGUID, and any other value just plays EffectID. The effect's handle
 * goes into EffectHandle, and AttachEffect then places the effect. It parents the effect to the
 * creature or to a named attachment point, then can move it under the effect root, either left in
 * place or tracking the creature.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameEffects;
using UnityCommon;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("特效播放于自己这个Actor上面")]
    [TaskCategory("特效")]
    [TaskIcon("Assets/Icons/PlayEffectOnSelfActor.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class PlayEffectOnSelfActor : PlayEffectBase
    {
        public bool IsPositionOnly;
        public bool FollowParent;
        public bool UnFollowParentWhenComplete;

        private bool mRemoveConfigSaved;
        private float mSavedDelayRemoveTime;
        private bool mSavedRemoveWhenComplete;


        /// <summary>
        /// Does nothing when ent is missing. The Position offset is set before parenting, and
        /// SetParent with false keeps local values, so the offset ends up relative to the new
        /// parent; a zero Position keeps the effect's existing local position.
        /// </summary>
        protected void AttachEffect(EffectObjectBase effect, GameLogic.Creature ent)
        {
            if (ent)
            {
                Transform effectTransform = effect.transform;

                Vector3 position = Position.Value;
                if (position.Equals(Vector3.zero) == false)
                {
                    effectTransform.localPosition = position;
                }

                string hpName = EffectHPName.Value;
                if (string.IsNullOrEmpty(hpName) || !ent.hasActor)
                {
                    effectTransform.SetParent(ent.ThisTransform, false);
                }
                else
                {
                    // If the named attachment point is not found, the effect keeps its current
                    // parent.
                    Transform tmpTransform = ent.actor.GetAttachmentPoint(hpName);
                    if (tmpTransform != null)
                    {
                        effectTransform.SetParent(tmpTransform.transform, false);
                    }
                }


                // Both branches move the effect under GameEffectMgr.Root while keeping its world
                // pose. IsPositionOnly leaves it there, while FollowParent adds a movement that
                // traces the creature through its weak pointer. With neither flag set, the effect
                // stays parented to the creature.
                if (IsPositionOnly)
                {
                    effectTransform.SetParent(GameEffectMgr.Root, true);
                }
                else if (FollowParent)
                {
                    effectTransform.SetParent(GameEffectMgr.Root, true);
                    if (string.IsNullOrEmpty(BallisticsName))
                    {
                        EffectMoveBase move = effect.AddAttachMovement(EffectMoveType.eEffectMoveAttach);
                        move.SetTracing(ent.ThisWeakPtr);
                    }
                    else
                    {
                        EffectMoveBase move = effect.AddAttachMovement(EffectMoveType.eEffectMovePathAttach);
                        // BallisticsName must be a key of BallisticsDict, since the dictionary
                        // indexer throws on a missing key.
                        EffectBallisticsConfig config = Singleton<EffectBallisticsManager>.Instance().BallisticsDict[BallisticsName];
                        move.Accept(config, BallisticsIndex);
                        move.SetTracing(ent.ThisWeakPtr);
                    }

                }
            }

        }

        public override void OnStart()
        {
            RemoveTimePassed = 0;

            // The Set branch zeroes DelayRemoveTime and clears RemoveWhenComplete after scheduling
            // the stop itself, so the first run saves both values and later runs restore them.
            // Example: DelayRemoveTime 2 is saved, the stop is scheduled 2 seconds out and the
            // field becomes 0; the next start puts 2 back.
            if (!mRemoveConfigSaved)
            {
                mSavedDelayRemoveTime = DelayRemoveTime;
                mSavedRemoveWhenComplete = RemoveWhenComplete;
                mRemoveConfigSaved = true;
            }
            else
            {
                DelayRemoveTime = mSavedDelayRemoveTime;
                RemoveWhenComplete = mSavedRemoveWhenComplete;
            }

            GameLogic.Creature ent = gameObject.GetComponent<GameLogic.Creature>();
                    GameEffects.EffectObjectBase effect=null;
                    if (EffectGUIDAccessor == GameEffects.eEffectGUIDAccessor.Set)
                    {
                        effect =SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID.Value, ent.EffectLODLevel);
                        if (effect != null)
                        {
                            effect.userID = EffectGUID.Value;
                            if (this.DelayRemoveTime>0)
                            {
                                SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(effect.Handle, DelayRemoveTime);
                                DelayRemoveTime=0;
                                RemoveWhenComplete=false;
                            }
                        }
                    }
                    else if (EffectGUIDAccessor == GameEffects.eEffectGUIDAccessor.Get)
                    {
                        // Get plays nothing new and only reuses an effect registered under
                        // EffectGUID.
                        SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffectByGUID(ent,EffectGUID.Value,0,out effect);
                    }
                    else
                    {
                        effect=SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID.Value, ent.EffectLODLevel);
                    }

            // A null effect leaves EffectHandle as it was and attaches nothing.
            if (effect != null)
            {
                this.EffectHandle = effect.Handle;
                AttachEffect(effect, ent);
            }
        }
    }
}
