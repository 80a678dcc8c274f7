/*
 * Holds a single integer constant, id, whose value is zero.
 */
namespace NetWorkUnit
{
    public static class attr_drop_object
    {
        public const int id = 0;
    }
}
