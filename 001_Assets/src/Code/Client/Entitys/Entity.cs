namespace GameLogic
{
    /// <summary>
    /// Integer alias of the cast-skill command priority, plus an attachment enum mapped to the wing
    /// body part.
    /// </summary>
    public static class Entity
    {
        public const int PRIORITY_COMMAND_SKILL = (int)GameState.Command.eCommandPriority.eCastSkill;

        public enum eAttachment
        {
            Attachment_WingBack = (int)ActorSystem.eBodyParts.HP_WING,
        }
    }
}
