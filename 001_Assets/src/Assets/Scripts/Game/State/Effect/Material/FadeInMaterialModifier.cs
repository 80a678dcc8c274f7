/*
 * Fades a creature's body in by driving each body material's alpha from 0 to 1 over the set
 * duration. OnStart activates the actor's GameObject if it is inactive. When the duration is
 * positive and the fade shader exists, it then collects the body materials through DOBegin.
 * Materials that already expose an alpha property keep their own shader, and only the others are
 * switched to the fade shader. When the fraction passes 1, OnUpdate restores the shaders via DOEnd
 * and deletes itself.
 */
using UnityEngine;
using CustomShaders;
using GameLogic;
using ActorSystem;

namespace GameState.Effect
{
    /// <summary>
    /// 渐显 0-1
    /// </summary>
    public class FadeInMaterialModifier : MaterialModifier
    {
        public override void OnStart(Creature c)
        {
            base.OnStart(c);

            mTimePass = 0f;

            if (!_actor.gameObject.activeSelf)
            {
                _actor.gameObject.SetActive(true);
            }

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
            // Example: with a 0.5 s duration, 0.52 s elapsed gives 1.04, so the shaders are
            // restored before anything above 1 is written.
            if (percent > 1)
            {
                DOEnd();
                return StateUpdateFlag.eDeleteSelf;
            }

            for (int i = 0; i < _materials.Count; i++)
            {
                Material mat = _materials[i];
                mat.SetFloat(ShaderHelper._Alpha, percent);
            }

            return StateUpdateFlag.eRunning;
        }

        void DOBegin(AttachmentSlot slot)
        {
            foreach (Renderer renderer in slot.attachmentBehavior.RendererArray)
            {
                Material material = renderer.material;
                _materials.Add(material);
                m_oldShader.Add(material.shader);

                if (!renderer.material.HasProperty(ShaderHelper._Alpha))
                {
                    material.shader = _thisShader;
                }

                // The first OnUpdate overwrites this value with the small elapsed fraction, e.g.
                // 0.016 for a 16 ms frame and a 1 s duration.
                material.SetFloat(ShaderHelper._Alpha, 1f);
                slot.attachmentBehavior.AddScriptCreateAsset(material);
            }
        }
    }
}
