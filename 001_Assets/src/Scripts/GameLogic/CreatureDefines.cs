namespace GameLogic
{
    // The creature's command layers (mCommandLayers): the main one (skills, death...) and the movement one.
    public enum eCommandLayer
    {
        eMain = 0,
        eMove = 1,
    }

    // Behaviour ids of the commands a creature gives itself (the walk command's behaviour is 105).
    public enum eSkillBehaviorID
    {
        eWalk = 105,
        eHitReact = 106,
    }

    // Bits of skillconfig.specialBuffCond: the conditions under which the skill may still be used.
    public enum eSkillSpecialBuffCond
    {
        eMoveForbid = 1,
        eFrozen = 2,
        eSilence = 4,
    }

    public static class GameDefine
    {
        // Negative entries of an outfit list: they switch off the flow effect, the halo or the rune
        // instead of naming a body part.
        public enum eOutfit
        {
            eNoFlow = -1,
            eNoHalo = -2,
            eNoRune = -3,
        }
    }
}
