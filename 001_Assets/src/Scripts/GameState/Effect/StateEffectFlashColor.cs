/*
 * Briefly flashes a creature's body renderers. OnStart writes FlashValue into each renderer's
 * property block. OnUpdate adds up frame time, and once the total passes Duration it clears the
 * blocks and returns eFinish. OnStop also clears the blocks, so stopping early leaves no flash
 * behind. FlashValue and Duration are static, so changing them affects every instance.
 */
using ActorSystem;
using CustomShaders;
using DG.Tweening;
using GameLogic;
using UnityEngine;

namespace GameState.Effect
{
    public class StateEffectFlashColor : StateEffectBase
    {
        public StateEffectFlashColor() { }

        override public int slotID { get { return 1000; } set { } }
        override public bool needUpdate { get { return true; } }

        public static float FlashValue = 0.75f;
        public static float Duration = 0.25f;
        private float Now = 0.0f;

        private float alpha = 1.0f;
        private int count = 2;
        private bool pingPong = true;

        /// <summary>
        /// Assumes GetMaterialPropertyBlock returns one block for each entry of RendererArray, at
        /// the same index; null renderers are skipped.
        /// </summary>
        protected virtual void FlashBegin(ActorSystem.AttachmentSlot slot)
        {
            var mpbs = slot.attachmentBehavior.GetMaterialPropertyBlock();
            for (int i = 0, max = slot.attachmentBehavior.RendererArray.Length; i < max; ++i)
            {
                var renderer = slot.attachmentBehavior.RendererArray[i];
                if (renderer == null) { continue; }
                var mpb = mpbs[i];
                mpb.SetFloat(ShaderHelper._Flash, FlashValue);
                renderer.SetPropertyBlock(mpb);
            }
        }

        protected virtual void FlashEnd(ActorSystem.AttachmentSlot slot)
        {
            foreach (var renderer in slot.attachmentBehavior.RendererArray)
            {
                if (renderer == null) { continue; }
                // Passing null removes the per-renderer overrides, so the shared material's values
                // apply again.
                renderer.SetPropertyBlock(null);
            }
        }

        override public void OnStart(Creature c)
        {
            base.OnStart(c);

            Now = 0.0f;

            Transform node = mCreature.ModelRoot;
            c.actor.FilterAttachment(ActorSystem.eRenderBody.eBody, FlashBegin);
        }

        override public StateUpdateFlag OnUpdate()
        {
            // An effect that has already stopped asks to be deleted without touching the renderers
            // again.
            if (!mIsRunning)
            {
                return StateUpdateFlag.eDeleteSelf;
            }
            Now += Time.deltaTime;
            // With Duration 0.25 and 60 fps frames of about 0.0167 s, Now passes 0.25 at around
            // the 16th update.
            if (Now > Duration)
            {
                DOStop();
                return StateUpdateFlag.eFinish;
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
