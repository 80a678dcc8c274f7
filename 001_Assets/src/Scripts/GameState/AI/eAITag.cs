namespace GameState.AI
{
    public enum eAITag
    {
        eCanRespond = 0,
        eCastSpell = 1,
        eShrinkPool = 2,
        eBetrayEnable = 3,
        eCanRevive = 4,
    }
}
