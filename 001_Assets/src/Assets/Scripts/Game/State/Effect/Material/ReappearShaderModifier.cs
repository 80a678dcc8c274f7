/*
 * Makes a creature's body reappear by moving each body material to the reappear shader and raising
 * its dissolve percent from 0 to 1 over the set duration. OnStart runs DOBegin on the body
 * attachments only when the duration is positive and the shader was found. DOBegin skips null
 * renderers, saves each material with its original shader, and sets the noise texture, edge color,
 * edge width and a starting percent of 0. When the percent passes 1, OnUpdate restores the shaders
 * through DOEnd and returns eFinish. A later OnStop then finds empty lists and only clears
 * references.
 */
using GameLogic;
using UnityEngine;
using ActorSystem;
using CustomShaders;

namespace GameState.Effect
{
    //毕方专用
    /// <summary>
    /// 重现
    ///描述: 0f为褶皱光团 ，1是模型本身，消散数值从0-1
    /// </summary>
    public class ReappearShaderlModifier : MaterialModifier
    {

        /// <summary>
        /// These values are written into each material once in DOBegin, so changes made later do
        /// not reach a running effect.
        /// </summary>
        public Color EdgeColor = Color.white;
        public float EdgeWidth = 0.2f;

        public override void OnStart(Creature c)
        {
            base.OnStart(c);
            _thisShader = ShaderManager.Find("Custom/Character/CH_Reappear");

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
            // Example: with a 1.5 s duration, the first frame past 1.5 s restores the shaders
            // instead of writing a value above 1.
            if (percent > 1)
            {
                DOEnd();
                return StateUpdateFlag.eFinish;
            }

            for (int i = 0; i < _materials.Count; i++)
            {
                Material mat = _materials[i];
                mat.SetFloat(ShaderHelper._DissolvePercent, percent);
            }

            return StateUpdateFlag.eRunning;
        }

        /// <summary>
        /// Runs DOEnd without calling base.OnStop.
        /// </summary>
        public override void OnStop()
        {
            DOEnd();
        }

        void DOBegin(AttachmentSlot slot)
        {
            Renderer[] rendererArray = slot.attachmentBehavior.RendererArray;
            for (int i = 0; i < rendererArray.Length; i++)
            {
                Renderer renderer = rendererArray[i];
                if (renderer == null)
                {
                    Debug.LogWarningFormat(
                        "BodyPart:{0} RendererArray index:{1} is null in "
                            + "ReappearShaderlModifier!",
                        slot.BodyPartName, i);

                    continue;
                }

                Renderer r = rendererArray[i];
                Material material = r.material;
                _materials.Add(material);
                m_oldShader.Add(material.shader);
                material.shader = _thisShader;

                material.SetTexture(ShaderHelper._NoiseTex, ShaderHelper.Texture2D_Reapper_Noise);
                material.SetColor(ShaderHelper._EdgeColor, EdgeColor);
                material.SetFloat(ShaderHelper._EdgeWidth, EdgeWidth);
                material.SetFloat(ShaderHelper._DissolvePercent, 0);
                slot.attachmentBehavior.AddScriptCreateAsset(material);
            }
        }
    }
}
