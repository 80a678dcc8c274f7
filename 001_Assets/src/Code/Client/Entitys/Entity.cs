namespace GameLogic
{
    // Command priorities that entities compare (Creature.CanOverrideCommand), and the attachment
    // slots that actors load by number (the body parts they hang on).
    public static class Entity
    {
        public const int PRIORITY_COMMAND_SKILL = (int)GameState.Command.eCommandPriority.eCastSkill;

        public enum eAttachment
        {
            Attachment_WingBack = (int)ActorSystem.eBodyParts.HP_WING,
        }
    }
}
