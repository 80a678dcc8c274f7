namespace GameLogic
{
    public abstract partial class SceneObject
    {
        // Events passed to the Lua script through OnEntityEvent (the same numbers as eEntityEvent).
        public enum eEvent
        {
            eEvent_AIStop = eEntityEvent.eAIStopEvent,
        }

        // Sets the side the object stands on (ConfigData.EntityDefines.Camp*); creatures add their
        // collision flags and selection colours on top.
        public virtual void SetCampValue(int val)
        {
            _mCampValue = val;
        }
    }
}
