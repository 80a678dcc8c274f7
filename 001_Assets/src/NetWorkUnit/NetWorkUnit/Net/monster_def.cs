namespace NetWorkUnit
{
    // Attribute keys of monster_attr, its entity_attr part included (the index its properties read and write).
    public enum monster_def
    {
        P_MONSTER_TYPE = -400,
        P_PET_COLOR = -8,
        P_MONSTER_WEAPON = 54,
    }
}
