/*
 * Starts a radial-blur animation on the map's child camera. Whether the creature supports camera
 * actions is decided once, in OnAwake. Each OnStart then stops early when the task is skipped,
 * when the radial-blur option is off or when the current scene has effects switched off. Otherwise
 * it finds or adds a RadialBlurAnimation on the active child camera, copies in this task's
 * strength, ease and duration settings, and calls Startup. The task overrides no OnUpdate of its
 * own.
 */
using GameState;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("RadialBlurCamera")]
    [TaskCategory("镜头")]
    [TaskIcon("Assets/Icons/RadialBlurCamera.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class RadialBlurCamera : Action
    {
        [Tooltip("镜头Tag")]
        public string CameraTag;
        /// <summary>
        /// Set in OnAwake, so a creature's SupportCameraAction is read once per task rather than on
        /// each start.
        /// </summary>
        public bool Skipped = false;

        /// <summary>
        /// Start, middle and end strengths are copied unchanged into RadialBlurAnimation, as are
        /// the eases and durations below.
        /// </summary>
        public float StrengthStart = 0f;
        public float StrengthMid = 0.1f;
        public float StrengthEnd = 0f;

        public Ease StrengthStartEase = Ease.OutQuad;
        public Ease StrengthEndEase = Ease.OutQuad;
        public float StrengthStartDuration = 1f;
        public float StrengthMidDuration = 1f;
        public float StrengthEndDuration = 1f;

        private Cameras.RadialBlurAnimation radialBlur = null;

        public override void OnAwake()
        {
            GameLogic.Creature creature = gameObject.GetComponentInChildren<GameLogic.Creature>();
            if (creature)
            {
                Skipped = !creature.SupportCameraAction;
            }
        }

        public override void OnStart()
        {
            // Cleared first, so after an early return the field does not point at the animation
            // from an earlier run.
            radialBlur = null;
            if (Skipped)
            {
                return;
            }

            if (Framework.OptionInterface.CameraEffects_SupportRadialBlur == false)
            {
                return;
            }

            if (SceneModel.Instance().GetCurSceneEffectSwitch() == false)
            {
                return;
            }

            

            GameObject gobj = null;
            var mapCamera = SceneMap.MapManager.Instance.GetMapCamera();
            if (mapCamera != null)
            {
                gobj = mapCamera.ChildCamera.gameObject;
                // An inactive child camera gets no blur at all, and the task still ends without
                // error.
                if (gobj != null && gobj.activeInHierarchy)
                {
                    radialBlur = gobj.GetComponent<Cameras.RadialBlurAnimation>();
                    if (radialBlur == null)
                    {
                        // A component added here stays on the camera, so later runs reuse it
                        // through GetComponent.
                        radialBlur = gobj.AddComponent<Cameras.RadialBlurAnimation>();
                    }

                    radialBlur.StrengthStart = StrengthStart;
                    radialBlur.StrengthMid = StrengthMid;
                    radialBlur.StrengthEnd = StrengthEnd;

                    radialBlur.StrengthStartEase = StrengthStartEase;
                    radialBlur.StrengthEndEase = StrengthEndEase;
                    radialBlur.StrengthStartDuration = StrengthStartDuration;
                    radialBlur.StrengthMidDuration = StrengthMidDuration;
                    radialBlur.StrengthEndDuration = StrengthEndDuration;
                    // Runs only after every setting is copied, so Startup sees this task's values.
                    radialBlur.Startup();
                }
            }
        }

    }
}
