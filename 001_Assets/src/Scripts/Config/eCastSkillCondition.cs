/*
 * Condition kinds keyed by fixed ints: none, HP or MP by value or percent.
 */
namespace ConfigData
{
    public enum eCastSkillCondition
    {
        eNone = 0,
        eHPValue = 1,
        eHPPercent = 2,
        eMPValue = 3,
        eMPPercent = 4,
    }
}
