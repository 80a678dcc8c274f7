/*
 * Declares a callback type whose only parameter is an AttachmentSlot.
 */
namespace ActorSystem
{
    public delegate void OnAttachmentSlotLoad(AttachmentSlot slot);
}
