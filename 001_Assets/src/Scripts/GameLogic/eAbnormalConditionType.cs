namespace GameLogic
{
    // Abnormal-condition slots (Creature.GetAbnormalCondition) under the names the story system uses.
    public static class eAbnormalConditionType
    {
        // Set while the creature is being teleported and its destination loads.
        public const int eACT_Loading = (int)eAbnormalConditions.eTeleported;
    }
}
