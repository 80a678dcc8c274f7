/*
 * The avatar attachment limit is HP_HAT plus one, which is 7.
 */
namespace ActorSystem
{
    public enum eBodyAttachmentLimit
    {
        HP_CHAR_AVATAR_MAX = eBodyParts.HP_HAT + 1,
    }
}
