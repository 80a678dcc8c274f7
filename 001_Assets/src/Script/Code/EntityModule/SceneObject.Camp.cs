namespace GameLogic
{
    public abstract partial class SceneObject
    {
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
