/*
 * Action layers sharing the command layers' values, so one casts to the other.
 */
namespace ConfigData
{
    public enum eActionLayer
    {
        Main = GameLogic.eCommandLayer.eMain,
        Move = GameLogic.eCommandLayer.eMove,
    }
}
