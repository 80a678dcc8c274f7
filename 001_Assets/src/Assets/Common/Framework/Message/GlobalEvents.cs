/*
 * Alternative names that share two GlobalEventType numeric values.
 */
namespace GameCore
{
    public enum GlobalEvents
    {
        GetAllTransferPoint = (int)GlobalEventType.MINIMAP_GET_TRANSFER_LIST,
        ArriveTransferPoint = (int)GlobalEventType.MINIMAP_ARRIVE_NEXT_TRANSFER_POINT,
    }
}
