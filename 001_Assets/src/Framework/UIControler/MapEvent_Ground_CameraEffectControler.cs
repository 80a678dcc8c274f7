/*
 * Shows camera-space particle effects for map areas. On a throttled LateUpdate it reads the
 * camera-type grid event under the owner, and when that ID changes it pauses the old effect and
 * shows the one configured for the new ID. Event IDs are indices into the MapManager config list
 * and keys into a cache of spawned EffectObjects, so each effect spawns once and is later
 * reactivated. A paused effect is deactivated one second later by an Invoke of DelayHideEffect.
 */
namespace Framework
{
    using Cameras;
    using GameCore;
    using GameEffects;
    using Loaders;
    using SceneMap;
    using System.Collections.Generic;
    using UnityCommon;
    using UnityEngine;

    public class MapEvent_Ground_CameraEffectControler : MapEventControlerBase
    {
        /// <summary>
        /// Config entries indexed directly by map event ID, loaded by ResetEffectConfig or lazily
        /// in LateUpdate.
        /// </summary>
        private List<SceneMap.Ground_CameraEffectConfig> effectList;
        /// <summary>
        /// Spawned effects keyed by event ID; entries are never removed, so later visits reuse them
        /// through ResumeEffect.
        /// </summary>
        private Dictionary<int, EffectObject> effectObjList = new Dictionary<int, EffectObject>();
        private Transform cameraParent;

        /// <summary>
        /// Effect for oldEventID, or null on event 0 or when creation failed.
        /// </summary>
        private EffectObject oldEffectObject;
        /// <summary>
        /// The single effect waiting for DelayHideEffect.
        /// </summary>
        private EffectObject tempEffectObj;

        protected override void Awake()
        {
            base.Awake();

            oldEventID = -1;

            oldEffectObject = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            effectList = null;
            effectObjList = null;
            oldEffectObject = null;
            cameraParent = null;
        }

        public override void ResetEffectConfig()
        {
            base.ResetEffectConfig();

            if (effectList!=null)
            {
                effectList.Clear();
                effectList = null;
            }
            effectList = MapManager.Instance.Get_Ground_CameraEffectConfig();
        }

        protected bool IsCameraParentVaild()
        {
            return cameraParent != null;
        }
        public override bool IsEffectVaild(int _id = 0)
        {
            if (effectList == null)
                return false;

            // The ID is an index: ID 3 needs at least four entries, and an effectID of 0 or below
            // means no effect.
            if (effectList.Count <= _id)
            {
                return false;
            }
            if (effectList[_id].effectID <= 0)
            {
                return false;
            }

            return true;
        }
        public bool IsEffectObjVaild(int _id = 0)
        {
            if (effectObjList == null)
                return false;

            // Compares only the entry count with _id; the key is not looked up, so GetEffectObj is
            // what confirms a cached object.
            if (effectObjList.Count <= _id)
            {
                return false;
            }

            return true;
        }
        public EffectObject GetEffectObj(int _id = 0)
        {
            if (effectObjList == null)
                return null;

            EffectObject effectobj;

            effectObjList.TryGetValue(_id, out effectobj);

            return effectobj;
        }

        void LateUpdate()
        {
            // Runs at most once per CheckTime seconds after the last run stored in TimeCounter.
            if (isOn && Time.time >= TimeCounter + CheckTime)
            {
                TimeCounter = Time.time;

                if (effectList == null)
                {
                    effectList = MapManager.Instance.Get_Ground_CameraEffectConfig();
                }

                // Effects hang under MapCamera's radial-blur transform; until it exists nothing is
                // spawned.
                if (!IsCameraParentVaild() && MapCamera.Instance != null && MapCamera.Instance.mRadialBlur != null)
                {
                    cameraParent = MapCamera.Instance.mRadialBlur.transform;
                }

                if (IsPlayerVaild() && IsCameraParentVaild())
                {
                    bool isreset = false;
                    // Camera-type event ID of the grid cell under the owner; 0 means none.
                    int MapEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEventByType(mOwner.transform.position, (int)MapInfoData.MapEventType.Camera);

                    if (MapEventId != oldEventID)
                    {
                        isreset = true;
                    }

                    if (isreset)
                    {
                        if (oldEffectObject != null)
                        {
                            PauseEffect(oldEffectObject);
                        }

                        if (MapEventId == 0)
                        {
                            oldEffectObject = null;
                        }
                        else
                        {
                            oldEffectObject = CreateEffect(MapEventId);
                        }
                    }
                    else
                    {
                        // Same event but no effect yet, for example after a failed spawn, so
                        // creation is retried on each check.
                        if (MapEventId != 0)
                        {
                            if (oldEffectObject == null)
                            {
                                oldEffectObject = CreateEffect(MapEventId);
                            }
                        }
                    }

                    // Stored even when CreateEffect returned null, so retries go through the
                    // unchanged-ID branch.
                    oldEventID = MapEventId;
                }
            }
        }

        protected EffectObject CreateEffect(int _eventId)
        {
            if (IsEffectVaild(_eventId))
            {
                // This local shadows the field of the same name; only the pause, resume and hide
                // methods use the field.
                EffectObject tempEffectObj = GetEffectObj(_eventId);

                if (tempEffectObj == null)
                {
                    // A failed spawn caches nothing and returns null, leaving LateUpdate to retry.
                    tempEffectObj = GameEffectMgr.Instance.PlayEffect(effectList[_eventId].effectID, (byte)0, 0, eParticleLifeEndEvent.eDestroy, null, true, AssetBundleBuilder.eABLoadPriority.eMid);

                    if (tempEffectObj != null)
                    {
                        // Placement is local to cameraParent, so the effect moves with the camera.
                        tempEffectObj.transform.SetParent(cameraParent);
                        tempEffectObj.transform.localPosition = effectList[_eventId].pos;
                        tempEffectObj.transform.localEulerAngles = effectList[_eventId].angle;
                        tempEffectObj.transform.localScale = Vector3.one;

                        effectObjList[_eventId] = tempEffectObj;

                        return tempEffectObj;
                    }
                }
                else
                {
                    ResumeEffect(tempEffectObj);

                    return tempEffectObj;
                }
            }

            return null;
        }
        private void ResumeEffect(EffectObject e)
        {
            if (e != null)
            {
                // Resuming the object that is pending a hide cancels that hide so it stays
                // visible.
                if (tempEffectObj == e && IsInvoking("DelayHideEffect"))
                {
                    CancelInvoke("DelayHideEffect");
                    tempEffectObj = null;
                }

                e.gameObject.SetActive(true);

                if (e.ParSysCtrl != null && e.ParSysCtrl is ParticleSystemLifeFader)
                {
                    ParticleSystemLifeFader m = (e.ParSysCtrl) as ParticleSystemLifeFader;

                    m.Resume();
                }
            }
        }
        private void PauseEffect(EffectObject e)
        {
            // Only one hide can be pending, so the earlier one is run now before tempEffectObj is
            // overwritten.
            if (IsInvoking("DelayHideEffect"))
            {
                CancelInvoke("DelayHideEffect");
                DelayHideEffect();
            }

            tempEffectObj = e;

            if (tempEffectObj != null && tempEffectObj.ParSysCtrl != null)
            {
                if (tempEffectObj.ParSysCtrl is ParticleSystemLifeFader)
                {
                    ParticleSystemLifeFader p = (tempEffectObj.ParSysCtrl) as ParticleSystemLifeFader;
                    p.Pause();
                }

                // Objects with a ParSysCtrl wait one second, giving a fader time to fade; objects
                // without one are hidden at once below.
                Invoke("DelayHideEffect", 1);
            }
            else if (tempEffectObj != null)
            {
                tempEffectObj.gameObject.SetActive(false);
                tempEffectObj = null;
            }
        }
        private void DelayHideEffect()
        {
            if (tempEffectObj != null)
            {
                tempEffectObj.gameObject.SetActive(false);
                tempEffectObj = null;
            }
        }
    }
}
