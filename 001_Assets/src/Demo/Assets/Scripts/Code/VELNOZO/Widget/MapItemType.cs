/*
 * Kinds of items a map shows, numbered from 1 to 5.
 */
namespace VELNOZO.UIMapSystem
{
    public enum MapItemType
    {
        MIT_NPC = 1,
        MIT_MONSTER = 2,
        MIT_TELEPORT = 3,
        MIT_TREASURE = 4,
        MIT_ABYSS = 5,
    }
}
