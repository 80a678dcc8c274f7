/*
 * Creature enums: command layers, two skill behavior ids, buff conditions with power-of-two values
 * 1, 2 and 4, and negative outfit sentinels.
 */
namespace GameLogic
{
    public enum eCommandLayer
    {
        eMain = 0,
        eMove = 1,
    }

    public enum eSkillBehaviorID
    {
        eWalk = 105,
        eHitReact = 106,
    }

    public enum eSkillSpecialBuffCond
    {
        eMoveForbid = 1,
        eFrozen = 2,
        eSilence = 4,
    }

    public static class GameDefine
    {
        public enum eOutfit
        {
            eNoFlow = -1,
            eNoHalo = -2,
            eNoRune = -3,
        }
    }
}
