namespace ActorSystem
{
    // Bounds of a character's body parts (eBodyParts): HP_CHAR_AVATAR_MAX is one past its last hang point.
    public enum eBodyAttachmentLimit
    {
        HP_CHAR_AVATAR_MAX = eBodyParts.HP_HAT + 1,
    }
}
