namespace SceneMap
{
    // The kind of a SelectiveObstacle; MapManager shows or hides those of one kind and value (from Lua, as an int).
    public enum eSelectiveObstacleType
    {
        StandPoint = 0,
    }
}
