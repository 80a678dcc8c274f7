/*
 * Reads a camera zoom effect from serialized action data and, when run, passes all eight settings
 * in one call to the map camera's zoom tween, then finishes at once. ReadActionData must fill the
 * fields before the action runs, and OnAwake sets the skip flag that OnUpdate checks.
 */
using GameLogic;
using Cameras;
using DG.Tweening;

namespace ActionSystem
{
    public class ZoomCameraAction : Action
    {
        public ZoomCameraAction()
        {
        }

        /// <summary>
        /// 相机zoom值
        /// </summary>
        public float zoom;
        /// <summary>
        /// zoom成zoom值的时间
        /// </summary>
        public float startDuration;
        /// <summary>
        /// zoom成zoom值的速度是否基于时间
        /// </summary>
        public bool startSpeedBase;
        /// <summary>
        /// zoom成zoom值的渐变曲线
        /// </summary>
        public Ease startTweenEase;
        /// <summary>
        /// 延迟时间
        /// </summary>
        public float delay;
        /// <summary>
        /// 恢复默认zoom值的时间
        /// </summary>
        public float endDuration;
        /// <summary>
        /// 恢复默认zoom值的速度是否基于时间
        /// </summary>
        public bool endSpeedBase;
        /// <summary>
        /// 恢复默认zoom值的渐变曲线
        /// </summary>
        public Ease endTweenEase;

        protected bool mSkipped;

        public override ActionType typeid
        {
            get
            {
                return ActionType.ZoomCamera;
            }
        }


        /// <summary>
        /// Fields are read in a fixed order after the base data, so this order must match the
        /// writer or every later value shifts; eases are stored as 32-bit ints and cast back.
        /// </summary>
        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            zoom = data.ReadFloat();
            startDuration = data.ReadFloat();
            startSpeedBase = data.ReadBool();
            startTweenEase = (Ease)data.ReadInt32();
            delay = data.ReadFloat();
            endDuration = data.ReadFloat();
            endSpeedBase = data.ReadBool();
            endTweenEase = (Ease)data.ReadInt32();
        }

        public override void OnAwake()
        {
            // Decided once at awake; true means no zoom is issued.
            mSkipped = !mCreature.SupportCameraAction;
        }

        public override void OnStart()
        {

        }

        public override ActionStatus OnUpdate()
        {
            if (!mSkipped && MapCamera.Instance != null)
            {
                // Delay and the return to default zoom are passed on to the camera, not timed
                // here.
                MapCamera.Instance.DOTweenZoom(zoom, startDuration, startSpeedBase, startTweenEase, delay, endDuration, endSpeedBase, endTweenEase);
            }

            // Success is returned even when skipped or without a camera, so the action never waits
            // for the tween to end.
            return ActionStatus.Success;
        }

        public override void OnEnd()
        {

        }

        public override void OnActionRunnerComplete()
        {

        }

    }
}
