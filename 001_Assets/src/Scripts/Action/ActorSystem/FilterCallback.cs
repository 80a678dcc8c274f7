/*
 * Declares a callback type that receives one AttachmentSlot.
 */
namespace ActorSystem
{
    public delegate void FilterCallback(AttachmentSlot slot);
}
