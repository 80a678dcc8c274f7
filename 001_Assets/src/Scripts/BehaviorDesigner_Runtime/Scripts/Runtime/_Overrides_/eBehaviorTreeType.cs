namespace ConfigData
{
    // Which of a creature's behaviour-tree groups an external-behaviour task starts or stops.
    public enum eBehaviorTreeType
    {
    }
}
