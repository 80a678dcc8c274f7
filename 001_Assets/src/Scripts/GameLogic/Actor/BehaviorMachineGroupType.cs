namespace ConfigData
{
    // Command layers (behaviour machines) a kind of entity runs: main and move (GameLogic.eCommandLayer).
    public enum BehaviorMachineGroupType
    {
        OtherPlayerMachine = 2,
    }
}
