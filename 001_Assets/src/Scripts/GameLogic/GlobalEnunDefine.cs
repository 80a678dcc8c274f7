namespace GameLogic
{
    public static class GlobalEnunDefine
    {
        // Entity options (keys of entityscriptoptions) that EntityManager.SpawnCreature takes.
        public enum CreatureType
        {
            Other_Player = (int)ConfigData.eEntityType.eHUMANPLAYER,
            Player_Pet = (int)ConfigData.eEntityType.eFAMILIAR,
        }

        // Where an actor's handle was made: its low 16 bits (client handles, see ClientEntityManager).
        public enum ActorLocation
        {
            ACTOR_LOCATION_CLIENT = 7,
        }
    }
}
