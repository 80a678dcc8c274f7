/*
 * Dissolves a creature's body over a set duration by moving each body material to the dissolve
 * shader and driving its dissolve percent from 0 up past 1. OnStart finds the shader and, for a
 * positive duration, visits the body attachments through DOBegin. DOBegin stores each material
 * together with its original shader in the parallel base-class lists that DOEnd later restores
 * from. OnUpdate then writes the elapsed fraction each frame.
 */
using GameLogic;
using UnityEngine;
using ActorSystem;
using CustomShaders;

namespace GameState.Effect
{
    /// <summary>
    /// 消融特效 0-1
    /// </summary>
    public class DissolveMaterialModifier : MaterialModifier
    {
        public override void OnStart(Creature c)
        {
            base.OnStart(c);

            mTimePass = 0;

            _thisShader = ShaderManager.Find("Custom/Character/CH_Dissolve");

            // With a zero or negative duration no materials are collected, so the first OnUpdate
            // sees an empty list and deletes the effect.
            if (_duration > 0)
            {
                _actor.FilterAttachment(eRenderBody.eBody, DOBegin);
            }
        }

        void DOBegin(AttachmentSlot slot)
        {
            if (_thisShader != null)
            {
                foreach (Renderer renderer in slot.attachmentBehavior.RendererArray)
                {
                    // Renderer.material returns a per-renderer instance, so the shader swap does
                    // not touch the shared asset.
                    Material material = renderer.material;
                    m_oldShader.Add(material.shader);
                    _materials.Add(material);
                    material.shader = _thisShader;
                    material.SetFloat(ShaderHelper._DissolvePercent, -0.01f);
                    slot.attachmentBehavior.AddScriptCreateAsset(material);
                }
            }
            else
            {
                Debug.LogError("Not Exit Custom/Character/CH_Dissolve");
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
            // Ends once elapsed time passes 101% of the duration; with a 1 s duration the first
            // frame past 1.01 s returns eFinish, so the last value written is at most 1.01.
            if (percent > 1.01f)
            {
                return StateUpdateFlag.eFinish;
            }

            for (int i = 0; i < _materials.Count; i++)
            {
                Material mat = _materials[i];
                mat.SetFloat(ShaderHelper._DissolvePercent, percent);
            }

            return StateUpdateFlag.eRunning;
        }
    }
}
