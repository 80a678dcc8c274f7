/*
 * Declares a callback type that is handed one AttachmentSlot.
 */
namespace ActorSystem
{
    public delegate void OnReparent(AttachmentSlot slot);
}
