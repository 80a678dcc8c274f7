/*
 * Controls how a creature is shown: whether its renderers, whole model, shadow and HUD are on, and
 * which shader its body materials use. Each of the four switches has its own state flag and lock.
 * The one-argument setter does nothing when the value is unchanged or the lock is set. The
 * two-argument setter stores the lock first and then applies the value regardless of the old lock,
 * so a locked state can only be changed through that form. OnRecycle drops all locks and restores
 * the shown state, and shader replacement swaps the shader on body attachment materials and
 * applies the config's color and float overrides.
 */
using UnityEngine;
using AttributeFunc;
using System.Collections.Generic;
using GameLogic;
using CustomShaders;
using PoolSystem;
using ActorSystem;
using Framework;


namespace EntityModule
{
    [AdvancedInspector.Inspect]
    public class VisiblityModule : IEntityModule
    {
        public int EffectLODLevel = 3;

        /// <summary>
        /// While true, SetRendererEnable(bool) is ignored, and only SetRendererEnable(bool, bool)
        /// changes the state or the lock. The other three locks follow the same rule for their own
        /// switch.
        /// </summary>
        [AdvancedInspector.Inspect]
        protected bool mRendererLock = false;
        [AdvancedInspector.Inspect]
        protected bool mVisibleLock = false;
        [AdvancedInspector.Inspect]
        protected bool mHUDLock = false;
        [AdvancedInspector.Inspect]
        protected bool mShadowLock = false;
        protected GameLogic.Creature mCreature;

        /// <summary>
        /// Cached state that lets the setters skip work when the requested value is already in
        /// effect.
        /// </summary>
        [AdvancedInspector.Inspect]
        protected bool mIsRuntimeRendererEnable = true;
        [AdvancedInspector.Inspect]
        protected bool mIsRuntimeVisible = true;
        [AdvancedInspector.Inspect]
        protected bool mIsRuntimeHUDEnable = true;
        [AdvancedInspector.Inspect]
        protected bool mIsRuntimeShadowEnable = true;

        /// <summary>
        /// Copied from the runtime shader config, and reset to true when no config is in use.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public bool SupportAlphaModifier = true;
        [LuaInterface.NoToLuaAttribute]
        public ConfigData.shaderconfig RuntimeShader
        {
            get; set;
        }

        public VisiblityModule(GameLogic.Creature creature)
        {
            mCreature = creature;
        }

        public bool GetRendererEnable()
        {
            return mIsRuntimeRendererEnable;
        }

        public void SetRendererEnable(bool value)
        {
            if (mIsRuntimeRendererEnable == value || mRendererLock)
                return;

            mIsRuntimeRendererEnable = value;
            // GetComponentsInChildren without includeInactive skips renderers on inactive objects,
            // so those keep their previous enabled flag.
            Renderer[] renderers = mCreature.ModelRoot.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = value;
            }
        }

        public void SetRendererEnable(bool value, bool lockval)
        {
            // The lock is stored before the unchanged check, so a call with the current value
            // still locks or unlocks.
            mRendererLock = lockval;
            if (mIsRuntimeRendererEnable == value)
                return;

            mIsRuntimeRendererEnable = value;
            Renderer[] renderers = mCreature.ModelRoot.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].enabled = value;
            }
        }

        public bool GetShadowEnable()
        {
            return mIsRuntimeShadowEnable;
        }
        
        public void SetShadowEnable(bool value)
        {
            if (mIsRuntimeShadowEnable == value || mShadowLock)
                return;

            mIsRuntimeShadowEnable = value;
            // Without a shadow node, only the flag changes.
            if (mCreature.mShadowNode != null)
            {
                mCreature.mShadowNode.gameObject.SetActive(value);
            }
        }

        public void SetShadowEnable(bool value, bool lockval)
        {
            mShadowLock = lockval;
            if (mIsRuntimeShadowEnable == value)
                return;

            mIsRuntimeShadowEnable = value;
            if (mCreature.mShadowNode != null)
            {
                mCreature.mShadowNode.gameObject.SetActive(value);
            }
        }

        public bool GetVisible()
        {
            return mIsRuntimeVisible;
        }

        public virtual void SetVisible(bool value)
        {
            if (mIsRuntimeVisible == value || mVisibleLock)
                return;

            mIsRuntimeVisible = value;
            // Hides or shows the whole model hierarchy, and also tells the actor when one exists.
            mCreature.ModelRoot.gameObject.SetActive(value);
            if (mCreature.hasActor)
            {
                mCreature.actor.SetVisible(value);
            }
        }

        public virtual void SetVisible(bool value, bool lockval)
        {
            mVisibleLock = lockval;
            if (mIsRuntimeVisible == value)
                return;

            mIsRuntimeVisible = value;
            mCreature.ModelRoot.gameObject.SetActive(value);
            if (mCreature.hasActor)
            {
                mCreature.actor.SetVisible(value);
            }
        }

        public bool GetHUDEnable()
        {
            return mIsRuntimeHUDEnable;
        }

        public void SetHUDEnable(bool value)
        {
            if (mIsRuntimeHUDEnable == value || mHUDLock)
                return;

            mIsRuntimeHUDEnable = value;
            // Creatures without a HUD still record the flag.
            if (mCreature.HasHUD)
            {
                mCreature.SetHUDVisible(value);
            }
        }

        public void SetHUDEnable(bool value, bool lockval)
        {
            mHUDLock = lockval;
            if (mIsRuntimeHUDEnable == value)
                return;

            mIsRuntimeHUDEnable = value;
            if (mCreature.HasHUD)
            {
                mCreature.SetHUDVisible(value);
            }
        }

        public void OnRecycle()
        {
            // Locks are cleared first, because a locked hidden state would otherwise block the
            // SetVisible(true) below.
            mRendererLock = false;
            mVisibleLock = false;
            mHUDLock = false;
            mShadowLock = false;

            SetVisible(true);
            // The remaining flags are only reset; the renderers, shadow and HUD objects are not
            // changed here.
            mIsRuntimeRendererEnable = true;
            mIsRuntimeHUDEnable = true;
            mIsRuntimeShadowEnable = true;
            mCreature.ResetCulled();
        }

        private void ReplaceShader_Impl(ConfigData.shaderconfig shaderCfg)
        {
            string shaderName = shaderCfg.name;
            if (string.IsNullOrEmpty(shaderName))
                return;

            var shader = ShaderManager.Find(shaderName);
            if (shader == null)
            {
                // A missing shader only logs a warning, and the materials and stored config stay
                // unchanged.
                Debug.LogWarningFormat("unable to find shader {0}", shaderName);
                return;
            }
            List<Material> mats = new List<Material>();
            // Collects the materials of all renderers on the body attachments. Reading
            // Renderer.material gives each renderer its own material instance, so the edits below
            // do not alter shared materials.
            mCreature.actor.FilterAttachment(eRenderBody.eBody, slot => {
                foreach (var render in slot.attachmentBehavior.RendererArray)
                {
                    var mat = render.material;
                    mats.Add(mat);
                }
            });

            List<ConfigData.shaderconfig_color> colors = shaderCfg.colors;
            List<ConfigData.shaderconfig_floats> floats = shaderCfg.floats;
            // Each material gets the new shader and then every configured color and float, set by
            // property hash. A color or float list that is null is skipped.
            for (int i = 0, size = mats.Count; i < size; ++i)
            {
                var m_mat = mats[i];
                m_mat.shader = shader;
                if (colors != null)
                {
                    for (int j = 0, j_size = colors.Count; j < j_size; ++j)
                    {
                        var c = colors[j];
                        m_mat.SetColor(c.hash, c.color);
                    }
                }

                if (floats != null)
                {
                    for (int j = 0, j_size = floats.Count; j < j_size; ++j)
                    {
                        var f = floats[j];
                        m_mat.SetFloat(f.hash, f.value);
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the config and the alpha flag; ReplaceShader() applies the shader later.
        /// </summary>
        public void InitRuntimeShader(ConfigData.shaderconfig config)
        {
            if (config != null)
            {
                RuntimeShader = config;
                SupportAlphaModifier = config.supportAlphaModifier;
            } else
            {
                RuntimeShader = null;
                SupportAlphaModifier = true;
            }
        }


        public void ReplaceShader()
        {
            if (RuntimeShader != null)
            {
                ReplaceShader_Impl(RuntimeShader);
            }
        }

        public void ReplaceShader(string shaderID)
        {
            // An empty id clears the runtime shader, and each body attachment that has a pooled
            // asset is asked to restore itself.
            if (string.IsNullOrEmpty(shaderID))
            {
                RuntimeShader = null;
                SupportAlphaModifier = true;
                mCreature.actor.FilterAttachment(eRenderBody.eBody, slot => {
                    var asset = slot.attachmentBehavior.GetComponent<AttachmentPooledAsset>();
                    if (asset != null)
                    {
                        asset.Restore();
                    }
                });
                return;
            }
            ConfigData.shaderconfig cfg = CommonConfigModel.GetShader(shaderID);
            // An unknown id logs a warning and leaves the current shader and config as they are.
            if (cfg == null)
            {
                Debug.LogWarningFormat("unable to find shader config {0}", shaderID);
                return;
            }

            RuntimeShader = cfg;
            SupportAlphaModifier = cfg.supportAlphaModifier;
            ReplaceShader_Impl(cfg);
        }
    }
}
