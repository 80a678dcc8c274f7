/*
 * Switches the body renderers of this object's Actor to the CH_Reappear shader. OnStart reads
 * Duration, and when it is positive it passes ReappearBegin as the callback for eBody attachments
 * through Actor.FilterAttachment. ReappearBegin fills each renderer's material with the noise
 * texture, edge settings, the current level time and Duration, and collects the materials.
 * OnUpdate does not wait for the effect to play out: it succeeds at once if materials were
 * collected and fails otherwise.
 */
using ActorSystem;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using CustomShaders;
using DataModel;
using GameLogic;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("重现效果")]
    [TaskCategory("效果")]
    [TaskIcon("Assets/Icons/ReappearShader.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class ReappearShader : BehaviorDesigner.Runtime.Tasks.Action
    {
        [Tooltip("持续的时间")]
        public float Duration = 0f;

        [Tooltip("边缘颜色")]
        public Color EdgeColor = Color.white;

        /// <summary>
        /// The inspector slider limits the width to 0 through 0.5.
        /// </summary>
        [ObjectDrawers.FloatSlider(0f,0.5f)]
        [Tooltip("边缘宽度(0，0.5)")]
        public float EdgeWidth = 0.2f;

        private float _duration;
        private float _passTime = 0f;
        private Shader reappearShader;
        private List<Material> materials;

        public ReappearShader()
        {
           
        }

        private void ReappearBegin(AttachmentSlot slot)
        {
            reappearShader = ShaderManager.Find("Custom/Character/CH_Reappear");

            if (reappearShader != null)
            {
                // A new list is made on each callback, so materials holds only the last slot
                // handled.
                materials = new List<Material>();
                var renderers = slot.attachmentBehavior.RendererArray;
                // Property IDs are looked up once per call, outside the renderer loop.
                int noiseTexID = UnityEngine.Shader.PropertyToID("_NoiseTex");
                int edgeColorID = UnityEngine.Shader.PropertyToID("_EdgeColor");
                int edgeWidthID = UnityEngine.Shader.PropertyToID("_EdgeWidth");
                int startTimeID = UnityEngine.Shader.PropertyToID("_StartTime");
                int dissolveSpeedID = UnityEngine.Shader.PropertyToID("_DissolveSpeed");

                for (int i = 0; i < renderers.Length; ++i)
                {
                    // Renderer.material returns a copy for this renderer, so the shader swap does
                    // not reach the shared material of other objects.
                    Material mat = renderers[i].material;
                    mat.shader = reappearShader;
                    mat.SetTexture(noiseTexID, ShaderHelper.Texture2D_Reapper_Noise);
                    mat.SetColor(edgeColorID, EdgeColor);
                    mat.SetFloat(edgeWidthID, EdgeWidth);
                    // All renderers in one call get the same _StartTime, so the whole slot changes
                    // in step. Duration is passed as _DissolveSpeed.
                    mat.SetFloat(startTimeID, UnityEngine.Time.timeSinceLevelLoad);
                    mat.SetFloat(dissolveSpeedID, Duration);
                    materials.Add(mat);
                    // The material copy is handed to the attachment along with the other assets
                    // made by script.
                    slot.attachmentBehavior.AddScriptCreateAsset(mat);
                }
            }
            else
            {
                // Leaves materials as it was, which is null on a first run, so OnUpdate will
                // report Failure.
                Debug.LogError("Not Exit Custom/Character/CH_Reappear");
            }

        }

        public override void OnStart()
        {
            _passTime = 0f;
            _duration = Duration;
            if (_duration > 0)
            {
                // Reached only for a positive Duration. The object must then carry an Actor, since
                // the result is used without a check.
                Actor actorComponent = gameObject.GetComponent<Actor>();
                actorComponent.FilterAttachment(eRenderBody.eBody, ReappearBegin);
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (this.materials == null)
            {
                // Null when Duration was not positive, the shader was missing or no body slot ran
                // the callback.
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
