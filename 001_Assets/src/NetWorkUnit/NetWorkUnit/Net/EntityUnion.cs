/*
 * Declares an empty class with no fields or methods.
 */
namespace NetWorkUnit
{
    public class EntityUnion
    {
    }
}
