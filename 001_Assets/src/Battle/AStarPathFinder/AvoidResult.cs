/*
 * Outcome of an avoidance check: fine, stop, or redirect.
 */
namespace AStarPathFinder
{
    public enum AvoidResult
    {
        eOK = 0,
        eStop = 1,
        eRedirect = 2,
    }
}
