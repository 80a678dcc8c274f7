/*
 * Declares a callback type taking an AttachmentSlot and a changeSkeleton flag.
 */
namespace ActorSystem
{
    public delegate void OnAttachmentSlotLoadFinish(AttachmentSlot slot, bool changeSkeleton);
}
