/*
 * Aliases two eEntityEvent values, as an int constant and an enum member.
 */
using GameLogic;

namespace ConfigData
{
    public static class EntityEventType
    {
        public const int COLLECT_STATE_END = (int)eEntityEvent.eStopCollection;
    }

    public enum EntityEvent
    {
        NO_ENEMY = eEntityEvent.eNoEnemyInAIHook,
    }
}
