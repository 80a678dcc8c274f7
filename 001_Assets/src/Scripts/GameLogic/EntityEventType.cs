using GameLogic;

namespace ConfigData
{
    // Entity events sent to an entity's script (SceneObject.OnEntityEvent): the same numbers as eEntityEvent.
    public static class EntityEventType
    {
        public const int COLLECT_STATE_END = (int)eEntityEvent.eStopCollection;
    }

    public enum EntityEvent
    {
        NO_ENEMY = eEntityEvent.eNoEnemyInAIHook,
    }
}
