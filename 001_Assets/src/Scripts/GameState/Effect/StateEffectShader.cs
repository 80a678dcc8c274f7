/*
 * Applies a shaderconfig's colors and floats to a creature's body renderers through one property
 * block per renderer, for as long as the effect runs. OnStart gathers the renderers through
 * FilterAttachment and CollectRenderers, and TweenValue later changes one float on all of them.
 * OnStop clears the blocks.
 */
using System.Collections.Generic;
using ConfigData;
using GameLogic;
using UnityEngine;

namespace GameState.Effect
{
    public class StateEffectShader : StateEffectBase
    {
        public shaderconfig mShaderConfig;

        /// <summary>
        /// Parallel lists: the block at index i belongs to the renderer at i, so both are always
        /// filled and cleared together.
        /// </summary>
        private readonly List<Renderer> mRenderers = new List<Renderer>();
        private readonly List<MaterialPropertyBlock> mBlocks = new List<MaterialPropertyBlock>();

        override public bool supportAlphaModifier
        {
            // True when there is no config; otherwise the config's flag decides.
            get { return mShaderConfig == null || mShaderConfig.supportAlphaModifier; }
        }

        override public void OnStart(Creature c)
        {
            base.OnStart(c);
            mRenderers.Clear();
            mBlocks.Clear();
            // Without a creature or actor the lists stay empty, and TweenValue then has nothing to
            // change.
            if (c == null || c.actor == null)
            {
                return;
            }
            c.actor.FilterAttachment(ActorSystem.eRenderBody.eBody, CollectRenderers);

            for (int i = 0; i < mRenderers.Count; ++i)
            {
                // Each block starts from the renderer's existing block, so config values override
                // only their own properties. Colors are set before floats.
                MaterialPropertyBlock block = mBlocks[i];
                if (mShaderConfig != null && mShaderConfig.colors != null)
                {
                    foreach (shaderconfig_color color in mShaderConfig.colors)
                    {
                        block.SetColor(color.hash, color.color);
                    }
                }
                if (mShaderConfig != null && mShaderConfig.floats != null)
                {
                    foreach (shaderconfig_floats value in mShaderConfig.floats)
                    {
                        block.SetFloat(value.hash, value.value);
                    }
                }
                mRenderers[i].SetPropertyBlock(block);
            }
        }

        private void CollectRenderers(ActorSystem.AttachmentSlot slot)
        {
            if (slot.attachmentBehavior == null || slot.attachmentBehavior.RendererArray == null)
            {
                return;
            }
            foreach (Renderer renderer in slot.attachmentBehavior.RendererArray)
            {
                if (renderer == null)
                {
                    continue;
                }
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                // Copies the renderer's current overrides into the new block.
                renderer.GetPropertyBlock(block);
                mRenderers.Add(renderer);
                mBlocks.Add(block);
            }
        }

        public void TweenValue(string name, float value)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            int id = Shader.PropertyToID(name);
            for (int i = 0; i < mRenderers.Count; ++i)
            {
                // Renderers destroyed since OnStart compare equal to null in Unity and are
                // skipped.
                if (mRenderers[i] == null)
                {
                    continue;
                }
                mBlocks[i].SetFloat(id, value);
                mRenderers[i].SetPropertyBlock(mBlocks[i]);
            }
        }

        override public void OnStop()
        {
            foreach (Renderer renderer in mRenderers)
            {
                if (renderer != null)
                {
                    // A null block clears every override on the renderer, including any it had
                    // before OnStart.
                    renderer.SetPropertyBlock(null);
                }
            }
            mRenderers.Clear();
            mBlocks.Clear();
            base.OnStop();
        }
    }
}
