namespace GameLogic
{
    public static class eAbnormalConditionType
    {
        // Set while the creature is being teleported and its destination loads.
        public const int eACT_Loading = (int)eAbnormalConditions.eTeleported;
    }
}
