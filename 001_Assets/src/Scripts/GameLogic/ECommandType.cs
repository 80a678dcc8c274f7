/*
 * Command types whose values equal the command layers, main 0 and move 1.
 */
namespace GameLogic
{
    public enum ECommandType
    {
        Main = (int)eCommandLayer.eMain,
        MoveTowards = (int)eCommandLayer.eMove,
    }
}
