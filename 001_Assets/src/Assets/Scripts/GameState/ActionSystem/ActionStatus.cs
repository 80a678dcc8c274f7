/*
 * Small enums used by actions: run status, comparison operators, trigger stages and completion
 * flags. ActionStandard has no members.
 */
namespace ActionSystem
{
    public enum ActionStatus
    {
        Inactive = 0,
        Failure = 1,
        Success = 2,
        Running = 3,
    }

    public enum eCompareType
    {
        equal = 0,
        not_equal = 1,
        greater = 2,
        greater_equal = 3,
        less = 4,
        less_equal = 5,
    }

    public enum eTriggerStage
    {
        /// <summary>
        /// eInit and ePreCondition share the value 0, so they compare equal to eAwake.
        /// </summary>
        eAwake = 0,
        eInit = eAwake,
        ePreCondition = eAwake,
        eStart = 1,
        eComplete = 2,
    }

    public enum eCompleteBoolFlag
    {
        eNothing = 0,
        eFalse = 1,
        eTrue = 2,
        eRestore = 3,
    }

    public static class ActionStandard
    {
    }
}
