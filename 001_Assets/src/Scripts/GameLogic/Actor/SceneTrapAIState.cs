namespace ConfigData
{
    public enum SceneTrapAIState
    {
        eNone = 0,
        Add = 1,
        Placed = 2,
    }
}
