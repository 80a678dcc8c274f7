/*
 * Runs the reappear shader on a creature's body with the dissolve percent going from 1 down to 0
 * over the set duration. For a positive duration, OnStart has DOBegin move each body material to
 * that shader and set its noise texture, edge color and width, saving the original shader at the
 * same index. OnUpdate lowers the percent each frame and asks to be deleted once it drops below
 * zero. OnStop restores the saved shaders through DOEnd.
 */
using GameLogic;
using UnityEngine;
using ActorSystem;
using CustomShaders;

namespace GameState.Effect
{
    /// <summary>
    /// 消散特效 1-0
    /// </summary>
    public class DissolveShaderlModifier : MaterialModifier
    {
        /// <summary>
        /// Edge color and width are copied into the materials only once, in DOBegin, so changing
        /// them later does not affect a running effect.
        /// </summary>
        public Color EdgeColor = Color.white;
        public float EdgeWidth = 0.2f;

        public override void OnStart(Creature c)
        {
            base.OnStart(c);
            _thisShader = ShaderManager.Find("Custom/Character/CH_Reappear");

            if (_duration > 0)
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

            // Example: with a 2 s duration, 0.5 s elapsed gives 0.75 and 2 s gives 0.
            float percent = 1 - (mTimePass / _duration);
            if (percent < 0)
            {
                return StateUpdateFlag.eDeleteSelf;
            }

            for (int i = 0; i < _materials.Count; i++)
            {
                Material mat = _materials[i];
                mat.SetFloat(ShaderHelper._DissolvePercent, percent);
            }

            return StateUpdateFlag.eRunning;
        }

        /// <summary>
        /// Calls DOEnd directly and does not run base.OnStop.
        /// </summary>
        public override void OnStop()
        {
            DOEnd();
        }


        void DOBegin(AttachmentSlot slot)
        {
            // If the shader lookup failed, nothing is collected, so OnUpdate deletes the effect on
            // its first call.
            if (_thisShader != null)
            {
                foreach (Renderer renderer in slot.attachmentBehavior.RendererArray)
                {
                    Material material = renderer.material;
                    m_oldShader.Add(material.shader);
                    _materials.Add(material);
                    material.shader = _thisShader;
                    material.SetTexture(ShaderHelper._NoiseTex, ShaderHelper.Texture2D_Reapper_Noise);
                    material.SetColor(ShaderHelper._EdgeColor, EdgeColor);
                    material.SetFloat(ShaderHelper._EdgeWidth, EdgeWidth);

                    // 从 1 -> 0
                    material.SetFloat(ShaderHelper._DissolvePercent, 1f);
                    slot.attachmentBehavior.AddScriptCreateAsset(material);
                }
            }
            else
            {
                Debug.LogError("Not Exit Custom/Character/CH_Reappear");
            }
        }
    }
}
