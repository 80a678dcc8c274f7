namespace SceneMap
{
    public static class MapInfoData
    {
        // The kinds of ground events a grid cell carries: kind k holds 5 level bits of the cell's eventID,
        // from bit k * 5 (AStar.GetNodeEventByType).
        public enum MapEventType
        {
            Fog = 0,
            Camera = 1,
            Run = 2,
            Sound = 3,
        }
    }
}
