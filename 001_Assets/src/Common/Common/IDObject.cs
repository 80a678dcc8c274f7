/*
 * Contract for objects that expose a read-only string id.
 */
namespace Common
{
    public interface IDObject
    {
        string id { get; }
    }
}
