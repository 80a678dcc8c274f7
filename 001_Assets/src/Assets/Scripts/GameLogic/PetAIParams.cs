/*
 * Wraps a pet's AI parameters. The constructor builds a PetAIParams from a config, or falls back
 * to the shared default attack habit when there is none. The API methods forward single settings
 * to it.
 */
using ConfigData;

namespace EntityModule
{
// AI模块
public class AIModule
{
    // 默认AI技能使用参数
    public static int[] DefaultSkillUseUseHabit = null;
    [AdvancedInspector.Inspect]
    [AdvancedInspector.Descriptor("AI配置")]
    public GameLogic.PetAIParams mAIConfig;


    public AIModule(petaiconfig aiConfig)
    {
        mAIConfig = new GameLogic.PetAIParams();

        // With a null config only the attack habit is set, and the static default starts as null.
        if (null == aiConfig)
        {
            mAIConfig.Set_attack_habit(DefaultSkillUseUseHabit);
        }
        else
        {
            mAIConfig.Apply(aiConfig);
        }
    }

    #region API
    public void SetAIConfig_attack_habit(int[] param)
    {
        mAIConfig.Set_attack_habit(param);
    }

    public void SetAIConfig_select_skill_randomly(bool b)
    {
        mAIConfig.Set_selectSkillRandomly(b);
    }

    #endregion
}
}
