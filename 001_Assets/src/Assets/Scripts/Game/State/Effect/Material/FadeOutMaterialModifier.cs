/*
 * Fades a creature's body out by driving each body material's alpha from 1 down to 0 over the set
 * duration. OnStart looks up the fade shader. When it exists and the duration is positive, DOBegin
 * collects each non-null body renderer's material with its original shader, switching only
 * materials that lack an alpha property. OnUpdate writes one minus the elapsed fraction each frame
 * and returns eFinish once the fraction passes 1. Shader restoration is left to OnStop through the
 * base DOEnd.
 */
using System;
using UnityEngine;
using CustomShaders;
using ActorSystem;
using GameLogic;

namespace GameState.Effect
{
    /// <summary>
    /// 渐隐 1-0
    /// </summary>
    public class FadeOutMaterialModifier : MaterialModifier
    {
        public override void OnStart(Creature c)
        {
            base.OnStart(c);

            mTimePass = 0f;

            _thisShader = ShaderManager.Find("Custom/Character/CH_Fade");

            if (_duration > 0 && _thisShader != null)
            {
                _actor.FilterAttachment(eRenderBody.eBody, DOBegin);
            }
        }

        public override StateUpdateFlag OnUpdate()
        {
            if (_materials.Count == 0)
            {
                return StateUpdateFlag.eDeleteSelf;
            }

            mTimePass += Time.deltaTime;

            float percent = mTimePass / _duration;
            if (percent > 1)
            {
                return StateUpdateFlag.eFinish;
            }

            // Example: with a 2 s duration, 0.5 s elapsed gives a fraction of 0.25 and an alpha of
            // 0.75.
            percent = 1 - percent;

            for (int i = 0; i < _materials.Count; i++)
            {
                Material mat = _materials[i];
                // A missing or destroyed material is removed together with the shader at the same
                // index, so the two lists stay aligned for DOEnd. After one removal the loop stops
                // for this frame.
                if (mat == null)
                {
                    Debug.LogError("material == null");
                    _materials.RemoveAt(i);
                    if (i < m_oldShader.Count)
                    {
                        m_oldShader.RemoveAt(i);
                    }
                    break;
                }

                mat.SetFloat(ShaderHelper._Alpha, percent);
            }

            return StateUpdateFlag.eRunning;
        }

        void DOBegin(AttachmentSlot slot)
        {
            Renderer[] rendererArray = slot.attachmentBehavior.RendererArray;
            for (int i = 0; i < rendererArray.Length; i++)
            {
                Renderer renderer = rendererArray[i];
                // Skipped renderers add nothing to either list, which keeps both lists the same
                // length.
                if (renderer == null)
                {
                    Debug.LogWarningFormat(
                        "BodyPart:{0} RendererArray index:{1} is null in "
                            + "in FadeOutMaterialModifier!",
                        slot.BodyPartName, i);

                    continue;
                }

                Material material = renderer.material;
                m_oldShader.Add(material.shader);
                _materials.Add(material);

                if (!renderer.material.HasProperty(ShaderHelper._Alpha))
                {
                    material.shader = _thisShader;
                }

                material.SetFloat(ShaderHelper._Alpha, 1f);
                slot.attachmentBehavior.AddScriptCreateAsset(material);
            }
        }
    }
}
