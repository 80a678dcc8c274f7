namespace GameLogic
{
    // Abnormal-condition slots (Creature.GetAbnormalCondition) under the names the player's control uses.
    public static class eAbnormal
    {
        // Set while the creature is being teleported back (no teleport point is entered meanwhile).
        public const int eAbnormal_Reverse = (int)eAbnormalConditions.eTeleported;
    }
}
