namespace GameLogic
{
    // The command layers a creature stops by number (Creature.StopCommand).
    public enum ECommandType
    {
        Main = (int)eCommandLayer.eMain,
        MoveTowards = (int)eCommandLayer.eMove,
    }
}
