/*
 * Creature types cast from the config entity types, and one actor location with value 7.
 */
namespace GameLogic
{
    public static class GlobalEnunDefine
    {
        public enum CreatureType
        {
            Other_Player = (int)ConfigData.eEntityType.eHUMANPLAYER,
            Player_Pet = (int)ConfigData.eEntityType.eFAMILIAR,
        }

        public enum ActorLocation
        {
            ACTOR_LOCATION_CLIENT = 7,
        }
    }
}
