/*
 * AI state enum whose only defined member is eNone, value 0.
 */
namespace ConfigData
{
    public enum eEntityAIState
    {
        eNone = 0,
    }
}
