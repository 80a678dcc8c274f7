/*
 * Plays a one-shot ground sound chosen by the grid cell under the owner. PlayGroundSound reads the
 * cell's sound event id and uses it as an index into the ground sound config list to get an effect
 * id. It then maps that id, together with the owner's model id (the mount when mounted, otherwise
 * the body attachment), to a sound id through the scene sound index table. The config list is
 * static and shared by every instance: ResetEffectConfig replaces it, and LateUpdate refetches it
 * on the check interval while it is null.
 */
namespace Framework
{
    using ConfigData;
    using GameCore;
    using Loaders;
    using SceneMap;
    using System.Collections.Generic;
    using UnityCommon;
    using UnityEngine;

    public class MapEvent_Ground_EnvirSoundControler : MapEventControlerBase
    {
        /// <summary>
        /// Static, so calling ResetEffectConfig on any instance replaces the list for all
        /// instances.
        /// </summary>
        private static List<SceneMap.Ground_EnvirSoundEffectConfig> envirSoundList;
        private AudioSource audioSource;
        protected AssetRefHolder m_assetRefHolder = new AssetRefHolder();
        private RawDataIntDictionary<scenesoundindexconfig> scenesoundindexConfig;

        /// <summary>
        /// Lets PlayGroundSound be triggered by hand from the inspector; the isOn and player checks
        /// still apply.
        /// </summary>
        [AdvancedInspector.Inspect]
        public void TestPlay()
        {
            PlayGroundSound();
        }
        public IAssetRef assetRef
        {
            get
            {
                return this.m_assetRefHolder.assetRef;
            }
            set
            {
                this.m_assetRefHolder.assetRef = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Built once here; GetSoundIndex reads it every time a sound plays.
            scenesoundindexConfig = scenesoundindexconfig.CreateRawDataIntDictionary(null);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void ResetEffectConfig()
        {
            base.ResetEffectConfig();

            if (envirSoundList != null)
            {
                envirSoundList.Clear();
                envirSoundList = null;
            }
            envirSoundList = MapManager.Instance.Get_Ground_EnvirSoundEffectConfig();
        }
        /// <summary>
        /// Returns true only when the list is loaded, _id is below its count and that entry's
        /// effectID is above zero; with 3 entries, id 3 fails on the count check.
        /// </summary>
        public override bool IsEffectVaild(int _id = 0)
        {
            if (envirSoundList == null)
                return false;

            if (envirSoundList.Count <= _id)
            {
                return false;
            }
            if (envirSoundList[_id].effectID <= 0)
            {
                return false;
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

                if (envirSoundList == null)
                {
                    envirSoundList = MapManager.Instance.Get_Ground_EnvirSoundEffectConfig();
                }
            }
        }

        public void PlayGroundSound()
        {
            if (isOn)
            {
                if (IsPlayerVaild())
                {
                    // The event id of the cell under the owner is also the index into
                    // envirSoundList.
                    int MapEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEventByType(mOwner.transform.position, (int)MapInfoData.MapEventType.Sound);

                    if (IsEffectVaild(MapEventId))
                    {
                        int index = envirSoundList[MapEventId].effectID;

                        int ModelId = GetOwnerModelId();

                        // soundId is -1 when no mapping matches, and that value is passed to
                        // PlayEffect unchanged.
                        int soundId = GetSoundIndex(index, ModelId);

                        SoundManager.Instance.PlayEffect(soundId, false, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the row's model_sound_map pairs, where element 0 is a model id and element 1 a
        /// sound id, and returns on the first match. For example, pairs [[5,20],[7,31]] with
        /// modelId 7 return 31, while a missing row or no match returns -1.
        /// </summary>
        int GetSoundIndex(int index, int modelId)
        {
            scenesoundindexconfig indexConfig = scenesoundindexConfig.Get(index, true);
            if (indexConfig != null)
            {
                for (int i = 0; i < indexConfig.model_sound_map.Count; i++)
                {
                    List<int> sceneConfig = indexConfig.model_sound_map[i];

                    if (modelId == sceneConfig[0])
                    {
                        return sceneConfig[1];
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// When mounted, the mount id is what GetSoundIndex matches against; otherwise it matches
        /// the attachment id of the BODY part.
        /// </summary>
        int GetOwnerModelId()
        {
            if (mOwner.IsMounting())
            {
                return mOwner.actor.mMountID;
            }
            else
            {
                int v = mOwner.actor.GetAttachmentID(ActorSystem.ActorModelBuilder.GetPartName(ActorSystem.eBodyParts.BODY));

                return v;
            }
        }
    }
}
