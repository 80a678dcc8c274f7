namespace VELNOZO.UIMapSystem
{
    // Kind of a map sign (UIAreaMapItem.ItemType, set from Lua): 1 npc, 2 monster, 3 teleport point, 4 treasure, 5 abyss.
    public enum MapItemType
    {
        MIT_NPC = 1,
        MIT_MONSTER = 2,
        MIT_TELEPORT = 3,
        MIT_TREASURE = 4,
        MIT_ABYSS = 5,
    }
}
