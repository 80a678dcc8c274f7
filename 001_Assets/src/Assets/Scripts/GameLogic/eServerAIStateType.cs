/*
 * Server AI state codes, fixed explicitly from eSAIT_Idle 0 to eSAIT_Cast 4.
 */
namespace ConfigData
{
    public enum eServerAIStateType
    {
        eSAIT_Idle = 0,
        eSAIT_Target = 1,
        eSAIT_Move = 2,
        eSAIT_Turn = 3,
        eSAIT_Cast = 4,
    }
}
