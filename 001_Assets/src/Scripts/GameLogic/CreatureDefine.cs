/*
 * Enums for creature resource kinds and talk triggers, and delegates that take resource save data
 * or a long handle.
 */
namespace GameLogic
{
    public enum CREATURE_RES_TYPE
    {
        RES_UIEFFECT,
        RES_PREFAB,
        RES_OTHER,
    }

    public enum CreateTalkTypes
    {
        idle_talk,
        aware_talk,
        skill_talk,
        ask_help_talk,
        rep_help_talk,
        dead_talk,
        relive_talk,
    }

    public delegate void FindHandleResDelegte(ResSaveData Data);
    public delegate bool ResHandleDelegate(long Handle);
}
