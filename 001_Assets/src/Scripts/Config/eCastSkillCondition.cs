namespace ConfigData
{
    // Cost condition of casting a skill (skillconfig.selfConds: [kind, value, ...]); eNone when it is met.
    public enum eCastSkillCondition
    {
        eNone = 0,
        eHPValue = 1,
        eHPPercent = 2,
        eMPValue = 3,
        eMPPercent = 4,
    }
}
