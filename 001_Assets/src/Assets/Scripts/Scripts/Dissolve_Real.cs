/*
 * Dissolves a target over Duration seconds. DissolveBegin switches the material of every renderer
 * whose name does not contain "Shadow" to the CH_Reappear shader and records the original shaders.
 * OnUpdate lowers _DissolvePercent from 1 toward 0 each frame. When time runs out, it writes 0 and
 * calls OnStop, which, if bStop is set, hides the target and puts the original shaders back. A
 * null materials list makes the task fail; that happens when the shader is missing or when
 * Duration is zero or less on the first run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.ObjectDrawers;
using CustomShaders;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("溶解效果")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/ReappearShader.png")]
    public class Dissolve_Real : Action
    {
        [Tooltip("持续的时间")]
        public float Duration;

        [Tooltip("边缘颜色")]
        public Color EdgeColor = Color.white;

        [Tooltip("边缘宽度(0，0.5)")]
        [FloatSlider(0, 0.5f)]
        public float EdgeWidth = 0.2f;

        public SharedGameObject target;

        public bool bStop = false;

        private float _duration;
        private float _passTime;
        private Shader dissolveShader;
        /// <summary>
        /// Null until DissolveBegin finds the shader; OnUpdate treats null as failure.
        /// </summary>
        private List<Material> materials;
        /// <summary>
        /// mOriginalMaterials and mOriginalShaders are parallel lists: entry i of mOriginalShaders
        /// is the shader that entry i of mOriginalMaterials had before the swap, and OnStop
        /// restores them in pairs.
        /// </summary>
        private List<Material> mOriginalMaterials = new List<Material>();
        private List<Shader> mOriginalShaders = new List<Shader>();


        void DissolveBegin()
        {
            dissolveShader = ShaderManager.Find("Custom/Character/CH_Reappear");
            if (dissolveShader != null)
            {
                materials = new List<Material>();
                Renderer[] renters = target.Value.GetComponentsInChildren<Renderer>();

                int _nameTexID = Shader.PropertyToID("_NoiseTex");
                int edgeColorID = Shader.PropertyToID("_EdgeColor");
                int edgeWidthID = Shader.PropertyToID("_EdgeWidth");
                int startTimeID = Shader.PropertyToID("_StartTime");
                int dissolvePercentID = Shader.PropertyToID("_DissolvePercent");

                for (int i = 0; i < renters.Length; ++i)
                {
                    Renderer renter = renters[i];

                    // Renderers whose name contains "Shadow" keep their material and are never
                    // recorded.
                    if (renter.name.Contains("Shadow"))
                        continue;

                    for (int j = 0; j < renter.materials.Length; ++j)
                    {
                        // The shader is recorded before it is replaced below, so OnStop can put it
                        // back.
                        mOriginalShaders.Add(renter.materials[j].shader);
                        mOriginalMaterials.Add(renter.materials[j]);
                        Material material = renter.materials[j];
                        material.shader = dissolveShader;
                        material.SetTexture(_nameTexID, ShaderHelper.Texture2D_Reapper_Noise);
                        material.SetColor(edgeColorID, EdgeColor);
                        material.SetFloat(edgeWidthID, EdgeWidth);
                        material.SetFloat(startTimeID, Time.timeSinceLevelLoad);
                        // Starts fully visible (1), which matches per at zero elapsed time.
                        material.SetFloat(dissolvePercentID, 1);
                        materials.Add(material);
                    }
                }

            }
            else
            {
                Debug.LogError("Not Exit Custom/Character/CH_Reappear");
            }
        }

        public override void OnStart()
        {
            _passTime = 0;
            _duration = Duration;

            // When Duration is zero or less, setup is skipped and materials keeps its earlier
            // value, which is null unless an earlier run set it.
            if (_duration > 0)
            {
                DissolveBegin();
            }
        }


        public override TaskStatus OnUpdate()
        {
            if (materials == null)
            {
                return TaskStatus.Failure;
            }
            else
            {
                _passTime += Time.deltaTime;
                // per = 1 - elapsed / duration: with Duration 2, after 0.5 s per is 0.75, and at 2
                // s it reaches 0 and the task ends.
                float per = 1 - _passTime / _duration;

                if (per > 0)
                {
                    for (int i = 0; i < materials.Count; ++i)
                    {
                        Material material = materials[i];
                        material.SetFloat(ShaderHelper._DissolvePercent, per);
                    }
                    return TaskStatus.Running;
                }
                else
                {
                    for (int i = 0; i < materials.Count; ++i)
                    {
                        Material material = materials[i];
                        material.SetFloat(ShaderHelper._DissolvePercent, 0);
                    }

                    // OnStop acts only when bStop is set; otherwise the materials keep the
                    // dissolve shader at 0 and the recorded lists are not cleared.
                    OnStop();

                    return TaskStatus.Success;
                }
            }
        }

        public void OnStop()
        {
            if (bStop)
            {
                // The object is hidden first, then every recorded material gets its original
                // shader back, and both lists are emptied for the next run.
                target.Value.gameObject.SetActive(false);
                for (int i = 0; i < mOriginalMaterials.Count; ++i)
                {
                    mOriginalMaterials[i].shader = mOriginalShaders[i];
                }
                mOriginalShaders.Clear();
                mOriginalMaterials.Clear();
            }
        }
    }
}
