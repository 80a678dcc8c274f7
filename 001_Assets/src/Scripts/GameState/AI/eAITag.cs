namespace GameState.AI
{
    // Slots of an AI state's tags (AIState.mAITags), set by the state's InitTags.
    public enum eAITag
    {
        eCanRespond = 0,
        eCastSpell = 1,
        eShrinkPool = 2,
        eBetrayEnable = 3,
        eCanRevive = 4,
    }
}
