/*
 * Starts a radial blur animation on the map camera's child camera on the action's first update.
 * The start, middle and end strengths, two eases and three durations come from the action data.
 * The effect is skipped when the creature does not support camera actions, when the radial blur
 * option is off, or when the current scene's effect switch is off. In every case the action
 * succeeds on that first update.
 */
using GameLogic;
using Cameras;
using GameState;
using DG.Tweening;
using UnityEngine;
using SceneMap;
using UnityCommon;

namespace ActionSystem
{
    public class RadialBlurCameraAction : Action
    {
        public string CameraTag;
        public float StrengthStart = 0;
        public float StrengthMid = 0.1f;
        public float StrengthEnd = 0;
        public Ease StrengthStartEase = Ease.OutQuad;
        public Ease StrengthEndEase = Ease.OutQuad;
        public float StrengthStartDuration = 1.0f;
        public float StrengthMidDuration = 1.0f;
        public float StrengthEndDuration = 1.0f;

        protected bool mSkipped;

        public RadialBlurCameraAction()
        {
        }

        public override ActionType typeid
        {
            get
            {
                return ActionType.RadialBlurCamera;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            // Serialized order: the CameraTag string, the three strengths, the start and end eases
            // as Int32 values, then the three durations. The Ease cast accepts any Int32.
            base.ReadActionData(data);
            CameraTag = data.ReadString();
            StrengthStart = data.ReadFloat();
            StrengthMid = data.ReadFloat();
            StrengthEnd = data.ReadFloat();
            StrengthStartEase = (Ease)data.ReadInt32();
            StrengthEndEase = (Ease)data.ReadInt32();
            StrengthStartDuration = data.ReadFloat();
            StrengthMidDuration = data.ReadFloat();
            StrengthEndDuration = data.ReadFloat();
        }

        public override void OnAwake()
        {
            mSkipped = !mCreature.SupportCameraAction;
        }

        public override void OnStart()
        {

        }

        public override ActionStatus OnUpdate()
        {
            if (mSkipped)
            {
                return ActionStatus.Success;
            }
            //用图像设置屏蔽掉该action表现
            if (!Framework.OptionInterface.CameraEffects_SupportRadialBlur)
            {
                return ActionStatus.Success;
            }
            //这个场景里属性关闭了径向模糊特效就不播呢
            if (!Singleton<SceneModel>.Instance().GetCurSceneEffectSwitch())
            {
                return ActionStatus.Success;
            }

            // With no map camera, nothing is shown.
            RadialBlurAnimation radialBlurScript = null;
            GameObject addedGameObject = null;
            MapCamera tempMapCamera = MapManager.Instance.GetMapCamera();
            if (null != tempMapCamera)
            {
                addedGameObject = tempMapCamera.ChildCamera.gameObject;
                // A component already on the child camera is reused, so a later action overwrites
                // its settings and calls Startup again.
                radialBlurScript = addedGameObject.GetComponent<RadialBlurAnimation>();

                if (radialBlurScript == null)
                {
                    // First use adds the component, and it stays on the camera object after this
                    // action is recycled.
                    radialBlurScript = addedGameObject.AddComponent<RadialBlurAnimation>();
                }
                radialBlurScript.StrengthStart = StrengthStart;
                radialBlurScript.StrengthMid = StrengthMid;
                radialBlurScript.StrengthEnd = StrengthEnd;
                radialBlurScript.StrengthStartEase = StrengthStartEase;
                radialBlurScript.StrengthEndEase = StrengthEndEase;
                radialBlurScript.StrengthStartDuration = StrengthStartDuration;
                radialBlurScript.StrengthMidDuration = StrengthMidDuration;
                radialBlurScript.StrengthEndDuration = StrengthEndDuration;
                radialBlurScript.Startup();
            }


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
