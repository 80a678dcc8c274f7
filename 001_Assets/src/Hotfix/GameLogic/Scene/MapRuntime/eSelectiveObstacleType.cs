/*
 * Declares the eSelectiveObstacleType enum, whose only member StandPoint is 0.
 */
namespace SceneMap
{
    public enum eSelectiveObstacleType
    {
        StandPoint = 0,
    }
}
