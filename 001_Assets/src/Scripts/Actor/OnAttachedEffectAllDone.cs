/*
 * Declares a callback type that takes one AttachmentSlot argument.
 */
namespace ActorSystem
{
    public delegate void OnAttachedEffectAllDone(AttachmentSlot slot);
}
