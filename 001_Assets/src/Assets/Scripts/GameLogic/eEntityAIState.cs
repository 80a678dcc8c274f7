namespace ConfigData
{
    // Client-side AI state of an entity.
    public enum eEntityAIState
    {
        eNone = 0,
    }
}
