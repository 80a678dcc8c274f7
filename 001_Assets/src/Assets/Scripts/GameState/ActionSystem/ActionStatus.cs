namespace ActionSystem
{
    // State of an action, and of the action tree an ActionRunner runs.
    public enum ActionStatus
    {
        Inactive = 0,
        Failure = 1,
        Success = 2,
        Running = 3,
    }

    // Comparison an evaluation task applies to a compare result (<0, 0, >0).
    public enum eCompareType
    {
        equal = 0,
        not_equal = 1,
        greater = 2,
        greater_equal = 3,
        less = 4,
        less_equal = 5,
    }

    // When an action (or task) applies its effect: when its tree wakes up, when it starts, or when the tree completes.
    // eInit and ePreCondition are the names the behaviour-tree tasks give to the wake-up stage.
    public enum eTriggerStage
    {
        eAwake = 0,
        eInit = eAwake,
        ePreCondition = eAwake,
        eStart = 1,
        eComplete = 2,
    }

    // What an action leaves a flag at when its tree completes: untouched, false, true, or as it was before.
    public enum eCompleteBoolFlag
    {
        eNothing = 0,
        eFalse = 1,
        eTrue = 2,
        eRestore = 3,
    }

    // Static helpers of the action system; behaviour-tree tasks import it with `using static`.
    public static class ActionStandard
    {
    }
}

// Namespace that behaviour-tree tasks import for the action library.
namespace ActionSystem.Actions
{
}
