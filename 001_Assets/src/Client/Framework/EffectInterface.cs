/*
 * A static facade that turns effect requests into calls on the GameEffectMgr singleton and then
 * places the returned EffectObject. An effect can be placed at a creature's position, parented to
 * the creature or to a named attachment point, made to follow a creature, put at a world point, or
 * put under a UI transform. Each Play method returns the effect's Handle, or 0 when the manager
 * returns null. Pooled creature effects and world effects go through PlayEffect with mid load
 * priority, and unpooled ones go through ShowEffect. UI effects can be registered under a mark
 * string so that one stop call removes the whole group.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameEffects;
using GameLogic;
using GameResource;
using UnityCommon;
using UnityEngine;
using AssetBundleBuilder;
using LuaInterface;

namespace Framework 
{
    public static class EffectInterface
    {
        /// <summary>
        /// When pooled is set, PlayEffect is used with an extra true argument and eMid priority;
        /// otherwise ShowEffect is used. Both casts turn lodlevel into a byte, so 256 wraps to 0.
        /// </summary>
        public static int PlayEffect_Creature_Position(Creature who, int id, int lodlevel, bool pooled)
        {
            EffectObject effectObject = null;
            if (pooled)
            {
                effectObject = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect((int) id,
                    (byte) lodlevel,0, 
                    eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            }
            else
            {
                effectObject = SharedSingletonBehaviour<GameEffectMgr>.Instance.ShowEffect(
                    (int) id,
                    (byte) lodlevel, 0
                    , eParticleLifeEndEvent.eDestroy, null);
            }

            if (effectObject != null)
            {
                // The position is copied once, so the effect does not move with the creature
                // afterwards and its rotation stays as the manager set it.
                effectObject.transform.position = who.transform.position;
            }

            return effectObject != null ? effectObject.Handle : 0;
        }

        /// <summary>
        /// Attaches the effect to the creature, or to the attachment point named HPName. With
        /// positionOnly set, the effect takes that pose once and is then left in world space.
        /// </summary>
        public static int PlayEffect_Creature_Transform(Creature who, int id, int lodlevel, bool pooled, string HPName,
            bool positionOnly)
        {
            EffectObject effectObject = null;
            if (pooled)
            {
                effectObject = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect((int) id,
                    (byte) lodlevel, 0,
                    eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            }
            else
            {
                effectObject = SharedSingletonBehaviour<GameEffectMgr>.Instance.ShowEffect(
                    (int) id,
                    (byte) lodlevel, 0
                    , eParticleLifeEndEvent.eDestroy, null);
            }

            if (effectObject != null)
            {
                Transform transform = effectObject.transform;
                // A null or empty HPName means the creature root. Because worldPositionStays is
                // false, the effect's prefab-local offset and rotation become relative to the
                // creature.
                if (string.IsNullOrEmpty(HPName))
                {
                    transform.SetParent(who.transform, false);
                    if (positionOnly)
                    {
                        // Detaching with worldPositionStays true keeps the world pose just
                        // computed, so the effect starts at the creature but no longer moves with
                        // it.
                        transform.SetParent(null, true);
                    }
                }
                else
                {
                    // If no attachment point is found under that name, the effect falls back to
                    // the creature root rather than staying unparented.
                    Transform HP = who.actor.GetAttachmentPoint(HPName, false);
                    if (HP != null)
                    {
                        transform.SetParent(HP.transform, false);
                    }
                    else
                    {
                        transform.SetParent(who.transform, false);
                    }
                    if (positionOnly)
                    {
                        transform.SetParent(null, true);
                    }
                }
            }
            return effectObject != null ? effectObject.Handle : 0;
        }
        
        //如果目标不在了, 特效也消失
        public static int PlayEffect_Creature_Follow(Creature who, int id, int lodlevel, bool pooled)
        {
            // The effect takes the creature's pose and is then driven by an attach movement that
            // traces the creature.
            EffectObject effectObj = null;
            if (pooled)
            {
                effectObj = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect((int) id,
                    (byte) lodlevel, 0,
                    eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
            }
            else
            {
                effectObj = SharedSingletonBehaviour<GameEffectMgr>.Instance.ShowEffect(
                    (int) id,
                    (byte) lodlevel, 0
                    , eParticleLifeEndEvent.eDestroy, null);
            }

            if (effectObj != null)
            {
                Transform transform = effectObj.transform;
                // Parenting with local values and then detaching with world values snaps the
                // effect to the creature's world pose before the movement takes over.
                transform.SetParent(who.transform, false);
                transform.SetParent(null, true);
                EffectMoveBase moveObject = effectObj.AddAttachMovement(EffectMoveType.eEffectMoveAttach);
                // The movement is given the creature's ThisWeakPtr rather than a direct reference
                // to the creature.
                moveObject.SetTracing(who.ThisWeakPtr);
            }

            return effectObj != null ? effectObj.Handle : 0;
        }

        /// <summary>
        /// The Player variants forward unchanged, since a PlayerAvatar is accepted wherever a
        /// Creature is expected.
        /// </summary>
        public static int PlayEffect_Player_Position(PlayerAvatar who, int id, int lodlevel, bool pooled)
        {
            return PlayEffect_Creature_Position(who, id, lodlevel, pooled);
        }

        public static int PlayEffect_Player_Transform(PlayerAvatar who, int id, int lodlevel, bool pooled, string HPName,
            bool posonly)
        {
            return PlayEffect_Creature_Transform(who, id, lodlevel, pooled, HPName, posonly);
        }

        public static int PlayEffect_Player_Follow(PlayerAvatar who, int id, int lodlevel, bool pooled)
        {
            return PlayEffect_Creature_Follow(who, id, lodlevel, pooled);
        }


        public static void SleepEffect(int id,bool DetachOnRemove=false)
        {
            SharedSingletonBehaviour<GameEffectMgr>.Instance.SleepEffect(id, false);
        }
        
        //播放entity特效
        public static int EntityPlayEffect(long handle, string hangpoint, int effectID)
        {
            // The result of EntityManager.PlayEffect is returned as is, so its meaning for failure
            // comes from that manager, not from the 0 convention used here.
            return EntityManager.Instance.PlayEffect(handle, hangpoint, effectID);
        }

        public static void StopEffect(int id)
        {
            SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(id);
        }

        public static void StopAllEffect()
        {
            SharedSingletonBehaviour<GameEffectMgr>.Instance.StopAllEffect();
        }

        /// <summary>
        /// This path always uses the pooled PlayEffect call. r holds Euler angles in degrees, so
        /// (0, 90, 0) turns the effect a quarter turn about Y.
        /// </summary>
        public static int PlayEffect_World(int id, Vector3 p, Vector3 r, int lod = 0)
        {
            EffectObject effectObj = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect((int) id,
                (byte) lod, 0,
                eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);

            if (effectObj != null)
            {
                effectObj.transform.position = p;
                effectObj.transform.localRotation = Quaternion.Euler(r);
                return effectObj.Handle;
            }

            return 0;
        }
        public static int PlayEffect_WorldXZ(int id, float x, float z,Vector3 r, int lod = 0)
        {
            // y starts at 0 and is left for DetectGround to overwrite through the ref, so the
            // effect is placed at the ground height found at (x, z).
            Vector3 p = new Vector3(x, 0, z);
            AStarPathFinder.GridMap.Instance.DetectGround(x, z, ref p.y);
            EffectObject effectObj = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect((int) id,
                (byte) lod, 0,
                eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid);
                
            if (effectObj != null)
            {
                effectObj.transform.position = p;
                effectObj.transform.localRotation = Quaternion.Euler(r);
                return effectObj.Handle;
            }

            return 0;
        }
        /// <summary>
        /// 播放UI
        /// </summary>
        public static int PlayEffect_UI(int id, Transform paren,float Scale ,int lod = 0, bool isWorldPos = true)
        {
            EffectObject effectObj = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayUIEffect((int) id, paren, isWorldPos,
                eParticleLifeEndEvent.eDestroy, null, eABLoadPriority.eMid);

            if (effectObj != null)
            {
                effectObj.SetLocalScale(new Vector3(Scale, Scale, Scale));
                return effectObj.Handle;
            }

            return 0;
        }

        /// <summary>
        /// The sorting layer and order are handed to the manager, and the local scale is forced to
        /// one so that no scale from an earlier use carries over.
        /// </summary>
        public static int PlayEffect_UIEX(int id, Transform paren, string sortLayerID, int sortOrder)
        {
            EffectObject effectObj =
                SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayUIEffectEx((int)id, paren, sortLayerID, sortOrder, eParticleLifeEndEvent.eDestroy, null, eABLoadPriority.eMid);
            if(effectObj != null)
            {
                effectObj.SetLocalScale(Vector3.one);
                return effectObj.Handle;
            }
            return 0;
        }

        /// <summary>
        /// The same as PlayEffect_UI, but the handle is also registered under mark, so
        /// StopEffectByMark(mark) can stop it along with the others in that group.
        /// </summary>
        public static int PlayEffect_UIByMark(string mark, int id, Transform paren, float Scale, int lod = 0,
            bool isWorldPos = true)
        {
            EffectObject effectObj = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayUIEffect((int) id, paren,
                isWorldPos, eParticleLifeEndEvent.eDestroy, null, eABLoadPriority.eMid);

            if (effectObj != null)
            {
                effectObj.SetLocalScale(new Vector3(Scale, Scale, Scale));
                SharedSingletonBehaviour<GameEffectMgr>.Instance.AddEffectToMask(mark, effectObj.Handle);
                return effectObj.Handle;
            }

            return 0;
        }
        
        public static int PlayEffect_UIEXByMark(string mark, int id, Transform paren, string sortLayerID, int sortOrder)
        {
            // A null or empty mark returns -1 before anything is played. This lets callers tell a
            // rejected mark apart from 0, which means the manager gave back no effect.
            if (string.IsNullOrEmpty(mark))
                return -1;

            EffectObject effectObj =
                SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayUIEffectEx((int)id, paren, sortLayerID, sortOrder, eParticleLifeEndEvent.eDestroy, null, eABLoadPriority.eMid);
            if (effectObj != null)
            {
                effectObj.SetLocalScale(Vector3.one);
                SharedSingletonBehaviour<GameEffectMgr>.Instance.AddEffectToMask(mark, effectObj.Handle);
                return effectObj.Handle;
            }

            return 0;
        }

        public static void StopEffectByMark(string mark)
        {
            // Stops every effect registered under this mark through the manager's
            // StoryEffectByMask.
            SharedSingletonBehaviour<GameEffectMgr>.Instance.StoryEffectByMask(mark);
        }

        public static void StopEffectByMarkList(string[] maskArray)
        {
            // A null array is ignored. Otherwise each mark is stopped in array order, and
            // duplicates are simply passed on again.
            if (maskArray != null)
            {
                for(int i = 0; i < maskArray.Length; ++i)
                {
                    SharedSingletonBehaviour<GameEffectMgr>.Instance.StoryEffectByMask(maskArray[i]);
                }
            }
        }

        public static void DestroyDetachingEffect()
        {
             SharedSingletonBehaviour<GameEffectMgr>.Instance.DestroyDetachingEffect();
        }
        
        /// <summary>
        /// Maps a layer to an effect id. Setting a layer again overwrites its id, and the map is
        /// shared by all callers for the life of the process.
        /// </summary>
        private static Dictionary<int, int> s_downloadEffectOfLayer = new Dictionary<int, int>();

        public static void SetDowloadEffectOfLayer(int layer, int effectID)
        {
            s_downloadEffectOfLayer[layer] = effectID;
        }
        /// <summary>
        /// NoToLua keeps this getter out of the generated Lua bindings, so only C# reads the map
        /// while Lua can still set it. A layer that was never set yields 0.
        /// </summary>
        [NoToLua]
        public static int GetDowloadEffectOfLayer(int layer)
        {
            int effectID;
            if (s_downloadEffectOfLayer.TryGetValue(layer, out effectID))
            {
                return effectID;
            }
            
            return 0;
        }
    }

}
