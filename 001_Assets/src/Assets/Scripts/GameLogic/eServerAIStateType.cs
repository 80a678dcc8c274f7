namespace ConfigData
{
    // AI states the server puts an entity in (bit index in entity_attr.entity_ai_state).
    public enum eServerAIStateType
    {
        eSAIT_Idle = 0,
        eSAIT_Target = 1,
        eSAIT_Move = 2,
        eSAIT_Turn = 3,
        eSAIT_Cast = 4,
    }
}
