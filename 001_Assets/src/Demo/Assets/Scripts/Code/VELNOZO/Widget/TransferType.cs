namespace VELNOZO.UIMapSystem
{
    // Kind of a map transfer point (UIAreaMapItem.TransferType): Teleport points stay hidden until unlocked by id.
    public enum TransferType
    {
        Normal = 0,
        Teleport = 1,
    }
}
