/*
 * Tells a normal transfer, the zero default, from a teleport.
 */
namespace VELNOZO.UIMapSystem
{
    public enum TransferType
    {
        Normal = 0,
        Teleport = 1,
    }
}
