namespace ConfigData
{
    // Bits of an entity's P_STATE attribute.
    public enum eEntityState
    {
        Die = 1,
        eEntityState_SkipLocating = 2,
        eEntityState_CanBeFreeze = 4,
    }
}
