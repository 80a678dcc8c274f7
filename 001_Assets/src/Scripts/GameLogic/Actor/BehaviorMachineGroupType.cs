namespace ConfigData
{
    public enum BehaviorMachineGroupType
    {
        OtherPlayerMachine = 2,
    }
}
