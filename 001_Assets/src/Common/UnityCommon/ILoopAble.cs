namespace UnityCommon
{
    // A plain object ticked by the Looper component with the engine's frame events.
    public interface ILoopAble
    {
        void OnStart();
        void OnUpdate();
        void OnLateUpdate();
        void OnFixedUpdate();
        void OnDestroy();
    }
}
