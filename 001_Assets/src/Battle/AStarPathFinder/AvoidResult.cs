namespace AStarPathFinder
{
    // Outcome of avoiding obstacles along a move direction: go on, stop, or go on along a new direction.
    public enum AvoidResult
    {
        eOK = 0,
        eStop = 1,
        eRedirect = 2,
    }
}
