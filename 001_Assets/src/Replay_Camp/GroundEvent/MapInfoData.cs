/*
 * Nests an enum of four map event kinds: fog, camera, run and sound, numbered 0 to 3.
 */
namespace SceneMap
{
    public static class MapInfoData
    {
        public enum MapEventType
        {
            Fog = 0,
            Camera = 1,
            Run = 2,
            Sound = 3,
        }
    }
}
