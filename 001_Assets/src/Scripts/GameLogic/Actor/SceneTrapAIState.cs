namespace ConfigData
{
    // State of a scene trap (its entity_attr.entity_ai_state): being added, or already placed.
    public enum SceneTrapAIState
    {
        eNone = 0,
        Add = 1,
        Placed = 2,
    }
}
