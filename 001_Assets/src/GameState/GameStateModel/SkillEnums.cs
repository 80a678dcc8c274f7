/*
 * Declares three enums of skill codes for skill AI category, skill class and skill level modify
 * type, each member given an explicit integer value starting at 1.
 */
namespace tsf4g_tdr_csharp
{
    public enum SkillAIEnum
    {
        SKILL_AI_CATEGORY_CONFLICT_ATTACK = 1,
        SKILL_AI_CATEGORY_CONFLICT_SPECAIL = 2,
        SKILL_AI_CATEGORY_HOMOSEXUALITY_TOWARD_SELFSEX = 3,
        SKILL_AI_CATEGORY_HEAL = 4,
        SKILL_AI_CATEGORY_RETARD = 5,
        SKILL_AI_CATEGORY_RESTORATION_LIVE = 6,
        SKILL_AI_CATEGORY_DE_BUFF = 7,
        SKILL_AI_CATEGORY_TELEPORT = 8,
    }

    public enum SkillClassEnum
    {
        SKILL_CLASS_SPECIAL = 1,
    }

    public enum SkillLvModifyType
    {
        LV = 1,
        MONEY = 2,
    }
}
