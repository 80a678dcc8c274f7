namespace ProtoTable
{
    public static class UnitTable
    {
        // Bits of a monster's network state, above those of eEntityState and eStateType.
        public enum eStateType
        {
            MONSTER_OFFLINE = 64,
        }
    }
}
