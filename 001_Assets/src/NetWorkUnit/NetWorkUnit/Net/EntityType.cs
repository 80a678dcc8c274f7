/*
 * Entity type enum whose only member is None, equal to zero.
 */
namespace NetWorkUnit
{
    public enum EntityType
    {
        None = 0,
    }
}
