/*
 * Runs a pooled drop effect that appears on the ground near a creature and, after a delay, flies
 * toward that creature. Spawn registers the object, places it and picks a config and visual
 * effect, then starts DelayProject. After TraceDelay seconds, DelayProject retires the visual,
 * launches a separate projectile effect through ProjectTracer when a trace effect is set, and then
 * despawns. Despawn removes the object from the static alive list and stops the coroutine, so a
 * drop returned to the pool early never launches its projectile.
 */
using ConfigData;
using GameEffects;
using GameState;
using Helpers;
using AssetBundleBuilder;
using System.Collections;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;
using UObject = UnityEngine.Object;
using UnityRandom = UnityEngine.Random;
using Framework;
using LuaInterface;

namespace GameLogic
{
    public class ClientDropObject : PoolSystem.PooledAsset 
    {
        /// <summary>
        /// Weak pointer to the creature the drop will fly to. It is checked for validity before
        /// use.
        /// </summary>
        public CreaturePtr mTarget;

        [UnityEngine.HideInInspector]
        [NoToLua]
        public EffectObjectBase mSOBody;

        [AdvancedInspector.Inspect]
        private dropobject_outfit_config mConfig = null;

        /// <summary>
        /// dropped object will move to target after Delay second 
        /// </summary>
        [SerializeField]
        public float TraceDelay = 1.0f;

        /// <summary>
        /// Holds every drop between Spawn and Despawn. Both methods must stay paired, or entries
        /// will leak or go missing.
        /// </summary>
        public static List<ClientDropObject> sAliveClientDropObjects = new List<ClientDropObject>();

        public ClientDropObject()
        {
        }
        /// <summary>
        /// Launches a projectile effect from transform toward the target. Nothing happens if the
        /// target is gone or closer than the configured minimum distance.
        /// </summary>
        public static void ProjectTracer(CreaturePtr soptr, Transform transform, List<int> EffectMovement, int effectID, int hitEffectID)
        {
            if (!soptr.IsVaild)
                return;
            var target = soptr.Object;
            if ((target.transform.position - transform.position).magnitude < OptionInterface.DropObject_min_proj_dist)
                return;
            EffectObject s1 = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(effectID, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            if (s1 == null)
            {
                Debug.LogErrorFormat("No Effect Founded {0} In ClientDropObject.cs", effectID);
                return;
            }
            // The movement object decides whether it reports a collision, a timeout or both. Only
            // the events it reports get handlers.
            EffectMoveBase mContainer = EffectMoveCreator.Create(s1, EffectMovement, transform.position,
                            target.transform.position, target, 0, 1, 0f);
            if (mContainer.HasCollisionEvent)
            {
                // The callbacks capture weak pointers, so they can check whether the creature or
                // effect was destroyed before the event fires.
                var targetPtr = soptr;
                var effptr = s1.ThisWeakPtr;
                mContainer.onCollision = (hitPosition) =>
                {
                    if (targetPtr.IsVaild)
                    {
                        var target1 = targetPtr.Object;
                        if (effptr.IsVaild)
                        {
                            effptr.Object.RequestSleep(true);
                        }
                        if (hitEffectID != 0)
                        {
                            // A hitEffectID of 0 means no impact effect. Otherwise one is played
                            // at the reported hit position.
                            EffectObject ot = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(hitEffectID, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                            ot.transform.position = hitPosition;
                        }
                    }
                };
            }

            if (mContainer.HasTimeoutEvent)
            {
                var effptr = s1.ThisWeakPtr;
                mContainer.onTimeout = (hitPosition) =>
                {
                    if (effptr.IsVaild)
                    {
                        effptr.Object.RequestSleep(true);
                    }
                };
            }

            mContainer.Run();
        }

        /// <summary>
        /// Returns the body effect to the shared effect root before putting it to sleep. This keeps
        /// its lifetime separate from this pooled object.
        /// </summary>
        IEnumerator DelayProject()
        {
            yield return new WaitForSeconds(TraceDelay);
            //remove effect
            mSOBody.transform.SetParent(GameEffectMgr.Root, true);
            mSOBody.RequestSleep(true);
            mSOBody = null;

            List<int> EffectMovement = DropObjectInterface.EffectMovement;
            // A config with no trace effect despawns without launching a projectile. A config with
            // no hit effect passes 0, which turns off the impact effect.
            if (mConfig.trace_effect != null)
            {
                int hit_effectID = 0;
                if (mConfig.hit_effect != null)
                    hit_effectID = mConfig.hit_effect[0];
                ProjectTracer(mTarget, transform, EffectMovement, mConfig.trace_effect[0], hit_effectID);
            }
            Despawn();
        }

        /// <summary>
        /// The order matters here: registration, position jitter, rotation, ground height, config
        /// choice, body effect, then the delayed flight.
        /// </summary>
        public void Spawn(int type, int count, Creature obj, float x, float z, int item_id)
        {
            sAliveClientDropObjects.Add(this);

            float random_range = OptionInterface.ClientDropObject_random_range;
            // Offsets x and z by up to ±random_range each, but keeps the new point only if it is
            // walkable. Otherwise the drop stays at the given spot.
            if (random_range > 0.0f)
            {
                float newx = x + UnityRandom.Range(-random_range, random_range);
                float newz = z + UnityRandom.Range(-random_range, random_range);
                if (MapHelper.CanMove(newx, newz, 0.25f))
                {
                    x = newx;
                    z = newz;
                }
            }

            mTarget = obj.ThisWeakPtr;
            float height = 0.0f;
            int R = UnityRandom.Range(0, 360);
            transform.localRotation = Quaternion.Euler(new Vector3(0, R, 0));            
            
            RaycastHit hit;
            // When the ground ray hits, the drop sits at the hit height and tilts to the surface
            // normal after the random yaw. When it misses, the height stays 0.
            if (AStarPathFinder.GridMap.Instance.DetectGroundRaycastHit(x, z, out hit))
            {
                height = hit.point.y;
                transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
            }
            Vector3 pos = new Vector3(x, height, z);
            transform.position = pos;
            int outfitId = 0;
            int tempKey = -type;
            mConfig = CommonConfigModel.GetDropMoneyOutfitConfig(tempKey);
            // An item_id of 0 means a money drop, with its config keyed by the negated type. If
            // the count is below the config's count threshold, the first effect is used; otherwise
            // the second. For example, threshold 100 with count 50 gives effectID[0], and count
            // 100 gives effectID[1].
            if (item_id == 0)
            {
                tempKey = -type;
                mConfig = CommonConfigModel.GetDropMoneyOutfitConfig(tempKey);
                if (count < mConfig.count)
                {
                    outfitId = mConfig.effectID[0];
                }
                else
                {
                    outfitId = mConfig.effectID[1];
                }
            }
            else
            {
                mConfig = CommonConfigModel.GetDropOutfitConfig(item_id, true);
                outfitId = mConfig.effectID[0];
            }
            mSOBody = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(outfitId, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            mSOBody.transform.SetParent(transform, false);
            // The coroutine runs on this component, so the StopAllCoroutines call in Despawn
            // cancels it.
            StartCoroutine(DelayProject());
        }

        public override void Despawn()
        {
            sAliveClientDropObjects.Remove(this);            
            StopAllCoroutines();
            base.Despawn();
        }
    }
}
