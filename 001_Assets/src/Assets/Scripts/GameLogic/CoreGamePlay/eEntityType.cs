namespace ConfigData
{
    public enum eEntityType
    {
        eNone = 0,

        eMonster = 1,
        MONSTER = eMonster,
        Monster = eMonster,
        ENTITY_MONSTER = eMonster,
        ENTITYTYPE_普通怪 = eMonster,

        eHUMANPLAYER = 2,
        ePlayer = eHUMANPLAYER,
        PLAYER = eHUMANPLAYER,
        Player = eHUMANPLAYER,
        HERO = eHUMANPLAYER,
        ENTITY_AVATAR = eHUMANPLAYER,
        ENTITY_TYPE_AVATAR = eHUMANPLAYER,
        ePlayerTeam = eHUMANPLAYER,

        ePlayerAvatar = 3,
        PlayerAvatar = ePlayerAvatar,
        MAIN_PLAYER = ePlayerAvatar,
        EntityType_HostPlayer = ePlayerAvatar,
        eEntityType_Player = ePlayerAvatar, // the camera shakes, and skill sounds are never masked, for the main player's casts

        eFAMILIAR = 4, // NetWorkProtocolParser: a 4 whose owner is the main player is sent to Lua as 21
        ePet = eFAMILIAR,
        Pet = eFAMILIAR,
        ENTITY_PET = eFAMILIAR,
        ENTITY_TYPE_PET = eFAMILIAR,

        eREPRESENTATION_NPC = 5,
        FunctionNPC = eREPRESENTATION_NPC,
        ENTITY_NPC_FOR_TASK = eREPRESENTATION_NPC,

        eNPC = 6,
        NPC = eNPC,
        ENTITY_NPC = eNPC,
        eNPCTeam = eNPC,

        eDOOR = 8,
        ENTITY_MAP_OBJECT_TRANSMIT = eDOOR,

        eBOX = 9,
        ENTITY_MAP_OBJECT_COLLECT = eBOX,

        eMAPOBJECT = 10,
        ENTITY_MAP_OBJECT_CAMERALINE = eMAPOBJECT,

        eSCENE_TRAP = 11,
        SceneTrap = eSCENE_TRAP,
        ENTITY_SCENE_TRAP = eSCENE_TRAP,

        eCOLLECTABLE_CREATURE = 12,
        ENTITY_MAP_OBJECT_MONSTER = eCOLLECTABLE_CREATURE,

        BOSS = 14,
        Boss = BOSS,

        ELITE = 15,

        ENTITY_MONSTERHUMAN = 16,

        eBeCarry = 17,

        ET_ANIMAL = 18,

        eHENCHMAN_NPC = 21, // the main player's own pet (see eFAMILIAR)
        ENTITY_TYPE_PET_BABY = eHENCHMAN_NPC,
        eEntityType_Ally = eHENCHMAN_NPC,

        eDROP_OBJECT = 22, // NetWorkProtocolParser: a drop (15/2) is of type 22; DropObjectInterface's drops are DROP_OBJECT
        DropObject = eDROP_OBJECT,
        DROP_OBJECT = eDROP_OBJECT,
        ENTITY_SPRITE_DROP_PACKAGE = eDROP_OBJECT,
    }
}
