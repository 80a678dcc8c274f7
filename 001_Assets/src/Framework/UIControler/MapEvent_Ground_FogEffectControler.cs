/*
 * Blends Unity's global linear fog between two configured settings when the owner moves onto a
 * grid cell with a different fog event id. Every CheckTime seconds, LateUpdate samples the cell.
 * If the id changed and both the old and new ids fall within the fog config list, it stores the
 * old cell's values as the start and the new cell's as the end, then calls OnInit. executionStatus
 * drives the blend: while Running, OnUpdate advances passTime each frame, and on Success,
 * OnComplete snaps to the end values and returns to Inactive. Every value is written through
 * UpdateFogSetting into RenderSettings, which is global state.
 */
namespace Framework
{
    using BehaviorDesigner.Runtime.Tasks;
    using DG.Tweening;
    using SceneMap;
    using System.Collections.Generic;
    using UnityEngine;

    public class MapEvent_Ground_FogEffectControler : MapEventControlerBase
    {
        /// <summary>
        /// Indexed by fog event id. LateUpdate refetches it whenever IsEffectVaild(0) fails, which
        /// happens when the list is null or empty.
        /// </summary>
        private List<SceneMap.Ground_FogEffectConfig> effectList;

        //curve
        protected float passTime;
        /// <summary>
        /// Blend length in seconds; the progress fraction is passTime / duration.
        /// </summary>
        private float duration = 1f;
        private Ease ease = Ease.Linear;
        protected Color curColor = Color.white;
        protected float curNear;
        protected float curFar;
        private bool endWithCloseFog;
        private Color startFogColor;
        private float startNearDistance;
        private float startFarDistance;
        private Color endFogColor;
        private float endNearDistance;
        private float endFarDistance;

        /// <summary>
        /// Inactive means no blend is active, Running means OnUpdate advances it each frame, and
        /// Success means the next valid LateUpdate finishes it through OnComplete.
        /// </summary>
        protected TaskStatus executionStatus;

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
            effectList = MapManager.Instance.Get_Ground_FogEffectConfig();
        }
        /// <summary>
        /// Any id below the count is accepted without checking the entry's content, so calling this
        /// with 0 tests that the list is loaded and not empty.
        /// </summary>
        public override bool IsEffectVaild(int _id = 0)
        {
            if (effectList == null)
                return false;

            if (effectList.Count <= _id)
            {
                return false;
            }

            return true;
        }

        void LateUpdate()
        {
            if (isOn)
            {
                if (executionStatus != TaskStatus.Inactive)
                {
                    // Frame steps run only while the player is valid; otherwise the blend pauses
                    // with passTime unchanged.
                    if (IsPlayerVaild())
                    {
                        if (executionStatus == TaskStatus.Running)
                        {
                            OnUpdate();
                        }
                        else if (executionStatus == TaskStatus.Success)
                        {
                            OnComplete();
                        }
                    }
                }

                if (Time.time >= TimeCounter + CheckTime)
                {
                    TimeCounter = Time.time;

                    if (IsEffectVaild(0) == false)
                    {
                        effectList = MapManager.Instance.Get_Ground_FogEffectConfig();
                    }


                    if (IsPlayerVaild())
                    {
                        bool isreset = false;
                        int MapEventId = AStarPathFinder.GridMap.Instance.GetAstarGridEventByType(mOwner.transform.position, (int)MapInfoData.MapEventType.Fog);
                        // Any change of id marks a reset, but a blend starts only when both ids
                        // are in range.
                        if (MapEventId != oldEventID)
                        {
                            isreset = true;
                        }

                        if (isreset && IsEffectVaild(MapEventId) && IsEffectVaild(oldEventID))
                        {
                            // The old cell's settings become the start values and the new cell's
                            // the end values.
                            startFogColor = new Color(effectList[oldEventID].fogColor_r, effectList[oldEventID].fogColor_g, effectList[oldEventID].fogColor_b, effectList[oldEventID].fogColor_a);
                            startNearDistance = effectList[oldEventID].startDistance;
                            startFarDistance = effectList[oldEventID].endDistance;

                            endFogColor = new Color(effectList[MapEventId].fogColor_r, effectList[MapEventId].fogColor_g, effectList[MapEventId].fogColor_b, effectList[MapEventId].fogColor_a);
                            endNearDistance = effectList[MapEventId].startDistance;
                            endFarDistance = effectList[MapEventId].endDistance;

                            OnInit();
                        }

                        // Stored whether or not a blend started, so the next comparison is always
                        // against the current cell.
                        oldEventID = MapEventId;
                    }
                }
            }
            else
            {
                // Switching off mid-blend finishes the blend at once, so the fog does not stay at
                // an in-between value.
                if (executionStatus == TaskStatus.Running)
                {
                    OnComplete();
                }
            }
        }

        protected void OnInit()
        {
            RenderSettings.fog = true;

            RenderSettings.fogMode = FogMode.Linear;

            // A fresh blend starts from the start values. If a blend is already running, for
            // example when stepping back into the previous cell midway, passTime is mirrored: with
            // duration 1, passTime 0.3 becomes 0.7. Start and end have just been swapped, so t 0.7
            // on the new pair gives the same mix as t 0.3 on the old one under Linear ease.
            if (executionStatus != TaskStatus.Running)
            {
                passTime = 0;
                curColor = startFogColor;
                curNear = startNearDistance;
                curFar = startFarDistance;
            }
            else
            {
                passTime = duration - passTime; //倒播
            }

            UpdateFogSetting();

            // With a positive duration and passTime reset to 0 this gives Running; Success comes
            // only when passTime already equals or exceeds duration.
            if (passTime >= duration)
            {
                executionStatus = TaskStatus.Success;
            }
            else
            {
                executionStatus = TaskStatus.Running;
            }
        }
        protected void OnUpdate()
        {
            if (!RenderSettings.fog)
            {
                RenderSettings.fog = true;
            }

            // 一帧的开销
            passTime += Time.deltaTime;

            // Success is set before interpolating, so this frame still writes values. passTime may
            // pass duration by part of a frame, but OnComplete then snaps to the exact end values.
            if (passTime >= duration)
            {
                executionStatus = TaskStatus.Success;
            }

            // t is the eased fraction of the blend; halfway through under Linear it is 0.5, mixing
            // start and end evenly.
            float t = DOVirtual.EasedValue(0, 1, passTime / duration, ease);

            curColor = startFogColor * (1 - t) + endFogColor * t;
            curNear = startNearDistance * (1 - t) + endNearDistance * t;
            curFar = startFarDistance * (1 - t) + endFarDistance * t;

            UpdateFogSetting();
        }
        /// <summary>
        /// Writes the exact end values so any rounding left by the last frame step is cleared, then
        /// marks the blend Inactive.
        /// </summary>
        protected void OnComplete()
        {
            curColor = endFogColor;
            curNear = endNearDistance;
            curFar = endFarDistance;

            UpdateFogSetting();

            if (endWithCloseFog)
            {
                RenderSettings.fog = false;
            }

            executionStatus = TaskStatus.Inactive;
        }

        /// <summary>
        /// The only place fog colour and distances are written; fog on/off and the fog mode are set
        /// elsewhere.
        /// </summary>
        protected void UpdateFogSetting()
        {
            RenderSettings.fogColor = curColor;
            RenderSettings.fogStartDistance = curNear;
            RenderSettings.fogEndDistance = curFar;
        }
    }
}
