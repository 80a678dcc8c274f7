namespace ConfigData
{
    // Command layers of a creature (Creature.StopCommand), as config data names them.
    public enum eActionLayer
    {
        Main = GameLogic.eCommandLayer.eMain,
        Move = GameLogic.eCommandLayer.eMove,
    }
}
