namespace GameLogic
{
    public static class eAbnormal
    {
        // Set while the creature is being teleported back (no teleport point is entered meanwhile).
        public const int eAbnormal_Reverse = (int)eAbnormalConditions.eTeleported;
    }
}
