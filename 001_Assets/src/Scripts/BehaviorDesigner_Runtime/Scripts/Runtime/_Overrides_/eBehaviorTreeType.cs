namespace ConfigData
{
    public enum eBehaviorTreeType
    {
    }
}
