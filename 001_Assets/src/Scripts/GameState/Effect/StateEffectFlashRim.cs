/*
 * Flashes a creature's body renderers by raising the rim width and rim power of their materials
 * and setting a flash value, then removes these overrides after a set time. OnStart reads the
 * timing and offsets from a FlashRimParamContainer among the creature's children, or falls back to
 * built-in defaults, and applies them through per-renderer property blocks. OnUpdate adds up frame
 * time; past FlashDuration it clears the blocks and asks to be deleted. OnStop clears the blocks
 * as well.
 */
using ActorSystem;
using CustomShaders;
using GameLogic;
using System.Collections.Generic;
using UnityEngine;

namespace GameState.Effect
{
    public class StateEffectFlashRim : StateEffectBase
    {
        public StateEffectFlashRim() { }

        override public int slotID { get { return 1000; } set { } }
        override public bool needUpdate { get { return true; } }

        private float Now = 0.0f;
        private float FlashDuration = 0.0f;
        private float FlashRimWidthVariation = 0.0f;
        private float FlashRimPowerVariation = 0.0f;
        private float FlashValue = 0.0f;

        private struct FlashRimInfo
        {
            public Material material;
            public float rimWidth;
            public float rimPower;
        }
        private List<FlashRimInfo> flashRimInfos = new List<FlashRimInfo>();       

        protected virtual void FlashBegin(ActorSystem.AttachmentSlot slot)
        {
            var mpbs = slot.attachmentBehavior.GetMaterialPropertyBlock();
            for (int i = 0, max = slot.attachmentBehavior.RendererArray.Length; i < max; ++i)
            {
                var renderer = slot.attachmentBehavior.RendererArray[i];
                if (renderer == null) { continue; }
                var mat = renderer.sharedMaterial;
                // Renderers whose shared material lacks either rim property are left untouched, so
                // only rim-capable shaders flash.
                if (mat == null || !mat.HasProperty(ShaderHelper._RimWidth) || !mat.HasProperty(ShaderHelper._RimPower))
                {
                    continue;
                }
                var mpb = mpbs[i];
                // Offsets are added to the shared material's own values, not to any earlier
                // override. A rimWidth of 0.5 with the default variation of 0.33 gives 0.83, and
                // repeated starts do not stack.
                var rimWidth = mat.GetFloat(ShaderHelper._RimWidth);
                var rimPower = mat.GetFloat(ShaderHelper._RimPower);
                mpb.SetFloat(ShaderHelper._RimWidth, rimWidth + FlashRimWidthVariation);
                mpb.SetFloat(ShaderHelper._RimPower, rimPower + FlashRimPowerVariation);
                mpb.SetFloat(ShaderHelper._Flash, FlashValue);
                renderer.SetPropertyBlock(mpb);
            }
        }

        protected virtual void FlashEnd(ActorSystem.AttachmentSlot slot)
        {
            foreach (var renderer in slot.attachmentBehavior.RendererArray)
            {
                if (renderer == null) { continue; }
                // Passing null drops the rim and flash overrides together and restores the
                // material's values.
                renderer.SetPropertyBlock(null);
            }
        }

        override public void OnStart(Creature c)
        {
            base.OnStart(c);
            flashRimInfos.Clear();
            Now = 0.0f;
            var params_ = c.gameObject.GetComponentInChildren<FlashRimParamContainer>();
            // Settings are read again on every start, so a change to the container takes effect
            // the next time the effect starts.
            if (params_ != null)
            {
                FlashDuration = params_.FlashDuration;
                FlashRimWidthVariation = params_.FlashRimWidthVariation;
                FlashRimPowerVariation = params_.FlashRimPowerVariation;
                FlashValue = params_.FlashValue;
            }
            else
            {
                FlashDuration = 0.3f;
                FlashRimWidthVariation = 0.33f;
                FlashRimPowerVariation = 0.0f;
                FlashValue = 0.3f;
            }

            Transform node = mCreature.ModelRoot;
            c.actor.FilterAttachment(ActorSystem.eRenderBody.eBody, FlashBegin);
        }

        override public StateUpdateFlag OnUpdate()
        {
            if (!mIsRunning)
            {
                return StateUpdateFlag.eDeleteSelf;
            }
            Now += Time.deltaTime;
            // With the default of 0.3 s and 30 fps frames of about 0.033 s, the flash ends at
            // about the tenth update.
            if (Now > FlashDuration)
            {
                DOStop();
                // Unlike the early exit above, this path clears the property blocks before asking
                // to be deleted.
                return StateUpdateFlag.eDeleteSelf;
            }
            return StateUpdateFlag.eRunning;
        }

        private void DOStop()
        {
            mCreature.actor.FilterAttachment(ActorSystem.eRenderBody.eBody, FlashEnd);
        }

        override public void OnStop()
        {
            DOStop();
            base.OnStop();
        }
    }
}
