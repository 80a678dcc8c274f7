/*
 * Whether a path search failed or succeeded.
 */
namespace AStarPathFinder
{
    public enum PathResultType
    {
        FIND_FAILED,
        FIND_SUCCESS,
    }
}
