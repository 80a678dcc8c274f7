/*
 * Spawns a footstep particle effect and plays the preloaded "RunEffect" sound, choosing the effect
 * by the run event id of the grid cell under the owner. Both ShowFootEffect overloads use that id
 * to index the ground run config list and take effectIds[index]. One places the effect at the
 * owner's foot attachment point, falling back to the owner's position. The other offsets it from
 * the owner's position by z forward and x right. ResetEffectConfig fetches the config list, and
 * LateUpdate refetches it on the check interval while it is null.
 */
namespace Framework
{
    using ConfigData;
    using GameCore;
    using GameEffects;
    using SceneMap;
    using System.Collections.Generic;
    using UnityCommon;
    using UnityEngine;

    public class MapEvent_Ground_RunEffectControl : MapEventControlerBase
    {
        private List<SceneMap.Ground_RunEffectConfig> effectList;
        protected override void OnDestroy()
        {
            base.OnDestroy();
            effectList = null;
        }

        public override void ResetEffectConfig()
        {
            base.ResetEffectConfig();

            if (effectList != null)
            {
                effectList.Clear();
                effectList = null;
            }
            effectList = MapManager.Instance.Get_Ground_RunEffectConfig();
        }

        /// <summary>
        /// An entry is valid only if all ids in its effectIds are above zero, so one zero or
        /// negative id rejects the whole entry; an entry with no ids passes.
        /// </summary>
        public override bool IsEffectVaild(int _id = 0)
        {
            if (effectList == null)
                return false;

            if (effectList.Count <= _id)
            {
                return false;
            }

            for (int _index = 0; _index < effectList[_id].effectIds.Count; _index++)
            {
                if (effectList[_id].effectIds[_index] <= 0)
                {
                    return false;
                }
            }


            return true;
        }

        void LateUpdate()
        {
            // Runs at most once per CheckTime seconds, and only refetches the list if it is still
            // null.
            if (isOn && Time.time >= TimeCounter + CheckTime)
            {
                TimeCounter = Time.time;

                if (effectList == null)
                {
                    effectList = MapManager.Instance.Get_Ground_RunEffectConfig();
                }
            }
        }

        public void ShowFootEffect(int footType, int index = 0)
        {
            if (isOn && IsPlayerVaild())
            {
                int MapEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEventByType(mOwner.transform.position, (int)MapInfoData.MapEventType.Run);

                // index is checked against the entry's count here, because IsEffectVaild checks
                // only the event id.
                if (IsEffectVaild(MapEventId) && index < effectList[MapEventId].effectIds.Count)
                {
                    int effectID = effectList[MapEventId].effectIds[index];

                    EffectObject eo = GameEffectMgr.Instance.PlayEffect(effectID, (byte)0, 0, eParticleLifeEndEvent.eDestroy, null, true, AssetBundleBuilder.eABLoadPriority.eMid);

                    if (eo != null)
                    {
                        commonconfig commonConfig = CommonConfigModel.GetConfig(true);

                        // The foot point's tag comes from the common config. If the actor has no
                        // such point, the effect falls back to the owner's root position.
                        Transform footTransform = mOwner.actor.GetAttachmentPoint(commonConfig.HP_TAG_FOOT, false);

                        if (footTransform)
                        {
                            eo.transform.position = footTransform.position;
                        }
                        else
                        {
                            eo.transform.position = mOwner.transform.position;
                        }

                        // The effect copies the owner's rotation, so it faces the way the owner
                        // faces.
                        eo.transform.eulerAngles = mOwner.transform.eulerAngles;

                        SoundManager.Instance.PlayPreloadEffect("RunEffect");
                    }
                }
            }
        }
        public void ShowFootEffect(float z, float x, int index = 0)
        {
            if (isOn && IsPlayerVaild())
            {
                int MapEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEventByType(mOwner.transform.position, (int)MapInfoData.MapEventType.Run);

                if (IsEffectVaild(MapEventId) && index < effectList[MapEventId].effectIds.Count)
                {
                    int effectID = effectList[MapEventId].effectIds[index];

                    EffectObject eo = GameEffectMgr.Instance.PlayEffect(effectID, (byte)0, 0, eParticleLifeEndEvent.eDestroy, null, true, AssetBundleBuilder.eABLoadPriority.eMid);

                    if (eo != null)
                    {
                        commonconfig commonConfig = CommonConfigModel.GetConfig(true);

                        eo.transform.position = mOwner.transform.position;
                        eo.transform.eulerAngles = mOwner.transform.eulerAngles;

                        Vector3 pos = Vector3.zero;

                        // The axes come from the effect after it took the owner's rotation, so z
                        // and x act in the owner's local frame; z 0.5 and x -0.2 put it 0.5 ahead
                        // and 0.2 to the left.
                        pos = eo.transform.forward * z + eo.transform.right * x;

                        eo.transform.position += pos;

                        SoundManager.Instance.PlayPreloadEffect("RunEffect");
                    }
                }
            }
        }
    }
}
